/*
 * Scrolls this sprite's material horizontally by adding each distance to an offset written to the
 * _ScrollX shader property; Reset sets the offset back to zero. Awake caches the property id and
 * the renderer's material instance.
 */
using UnityEngine;

public class CustomUVScrollx : MonoBehaviour
{
	private Material m_Material;
	private int propId;
	private float offsetX;

	void Awake()
	{
		// get property id
		propId = Shader.PropertyToID("_ScrollX");

		// get material
		m_Material = GetComponent<SpriteRenderer>().material;
	}

	/// <summary>
	/// uvを動かす
	/// </summary>
	public void Move(float distance)
	{
		if (m_Material == null)
		{
			UnityEngine.Debug.LogError("m_Material is null");
		}
		offsetX += distance;
		m_Material.SetFloat(propId, offsetX);
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Reset()
	{
		offsetX = 0;
		m_Material.SetFloat(propId, offsetX);
	}
}
