// Stand-in for UnityEngine.Bounds: an axis-aligned box by its centre and half size.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size { get { return extents * 2f; } }

		public Vector3 min { get { return center - extents; } }

		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 point)
		{
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
		}

		/// <summary>Grows the box to hold the other box too.</summary>
		public void Encapsulate(Bounds bounds)
		{
			Vector3 min = Vector3.Min(this.min, bounds.min);
			Vector3 max = Vector3.Max(this.max, bounds.max);
			center = (min + max) * 0.5f;
			extents = (max - min) * 0.5f;
		}
	}
}
