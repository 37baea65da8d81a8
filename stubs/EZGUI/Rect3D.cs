// Stand-in for EZ GUI's Rect3D: a rectangle in 3D given by its corners (used as a sprite's clipping rect).
using UnityEngine;

public struct Rect3D
{
	private Vector3 m_topLeft;
	private Vector3 m_topRight;
	private Vector3 m_bottomRight;
	private Vector3 m_bottomLeft;

	public Vector3 topLeft { get { return m_topLeft; } }
	public Vector3 topRight { get { return m_topRight; } }
	public Vector3 bottomRight { get { return m_bottomRight; } }
	public Vector3 bottomLeft { get { return m_bottomLeft; } }

	// The fourth corner completes the parallelogram.
	public void FromPoints(Vector3 tl, Vector3 tr, Vector3 bl)
	{
		m_topLeft = tl;
		m_topRight = tr;
		m_bottomLeft = bl;
		m_bottomRight = tr + (bl - tl);
	}

	// Transforms every corner by the matrix (position, rotation and scale; no projection).
	public void MultFast(Matrix4x4 matrix)
	{
		m_topLeft = matrix.MultiplyPoint3x4(m_topLeft);
		m_topRight = matrix.MultiplyPoint3x4(m_topRight);
		m_bottomRight = matrix.MultiplyPoint3x4(m_bottomRight);
		m_bottomLeft = matrix.MultiplyPoint3x4(m_bottomLeft);
	}
}
