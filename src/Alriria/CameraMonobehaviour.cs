/*
 * Caches the Camera on this GameObject, the first Volume found on it or its children, and the
 * orthographic size at Awake; Initialize restores that size. Subclasses read postProcessVolume
 * after calling base.Awake.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using DG.Tweening;
using Cymemex.PostProcess;
using Cymemex.Framework;

namespace Alriria
{
	/// <summary>
	/// カメラのコンポーネントを取得する為のクラス
	/// </summary>
	public class CameraMonoBehaviour : MonoBehaviour
	{
		protected Camera thisCamera;
		protected Volume postProcessVolume;
		protected float initialOrthographicSize;

		public Camera Camera => thisCamera;

		protected virtual void Awake()
		{
			thisCamera = GetComponent<Camera>();
			postProcessVolume = GetComponentInChildren<Volume>();
			initialOrthographicSize = thisCamera.orthographicSize;
		}

		public virtual void Initialize()
		{
			thisCamera.orthographicSize = initialOrthographicSize;
		}
	}
}
