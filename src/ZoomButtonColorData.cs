/*
 * Groups the colors for a zoom button's inner and outer circles and text.
 */
using UnityEngine;

public struct ZoomButtonColorData
{
	public Color						m_cCircleInColor;
	public Color						m_cCircleInSelectedColor;
	public Color						m_cCircleOutColor;
	public Color						m_cCircleOutSelectedColor;
	public Color						m_cTextColor;
	public Color						m_cTextOutlineColor;
}
