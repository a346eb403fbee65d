using UnityEngine;

public class CustomUVScrollAndBlur : MonoBehaviour
{
	/// <summary>
	/// 自分のマテリアル
	/// </summary>
	private Material m_Material;

	/// <summary>
	/// UVスクロールのプロパティ値保持用
	/// </summary>
	private int m_UVPropXId;

	/// <summary>
	/// ブラー距離のプロパティ値保持用
	/// </summary>
	private int m_BlurPropXId;

	/// <summary>
	/// 現在のUVの値
	/// </summary>
	private float m_OffsetX;

	private void Awake()
	{
		//プロパティ値を取得
		m_UVPropXId = Shader.PropertyToID("_ScrollX");
		// Property IDs are cached once so per-frame SetFloat calls avoid string lookups.
		m_BlurPropXId = Shader.PropertyToID("_DistanceX");

		//マテリアルを取得
		m_Material = GetComponent<SpriteRenderer>().material;
	}

	/// <summary>
	/// uvを動かす
	/// </summary>
	public void Move(float distance)
	{
		// Only logs; execution continues and the next line throws if the material is missing.
		if (m_Material == null)
		{
			UnityEngine.Debug.LogError("m_Material is null");
		}
		// The offset accumulates without wrapping, so the shader is expected to repeat the texture
		// over any range.
		m_OffsetX += distance;
		m_Material.SetFloat(m_UVPropXId, m_OffsetX);
	}

	/// <summary>
	/// ブラー有効化
	/// </summary>
	public void EnableBlur(bool flag)
	{
		m_Material.SetFloat(m_BlurPropXId, flag ? 0.04f : 0);
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Reset()
	{
		m_OffsetX = 0;
		m_Material.SetFloat(m_UVPropXId, m_OffsetX);
		m_Material.SetFloat(m_BlurPropXId, 0);
	}
}
