// Stand-in for the Cinemachine package: virtual camera and confiner state only, nothing drives the camera.
using UnityEngine;

namespace Cinemachine
{
	public struct LensSettings
	{
		public float OrthographicSize;
	}

	public class CinemachineVirtualCamera : Behaviour
	{
		public LensSettings m_Lens = new LensSettings { OrthographicSize = 10f };
		public Transform Follow { get; set; }
	}

	public class CinemachineConfiner : Behaviour
	{
		public Collider2D m_BoundingShape2D;
	}
}
