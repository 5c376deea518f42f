/*
 * Exposes inspector-assigned audio clips through a static reference that Awake sets to this
 * instance.
 */
using UnityEngine;

public class SoundDataAssetLink : MonoBehaviour {

	public static SoundDataAssetLink _soundDataAssetLink; // 전역싱클톤인스턴스선언
	public AudioClip[] _soundDataAsset; // 오디어클립선언

#region Essential
	
	// 인스턴스싱글톤화
	private void Awake () {
		_soundDataAssetLink = this;
	}
#endregion
}
