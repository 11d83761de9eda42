/*
 * Scrolls this object's main texture by setting its offset to elapsed time times a speed on each
 * axis.
 */
using UnityEngine;

public class LogoFlow : MonoBehaviour {
    private Renderer render;
    //UV坐标U方向移动速率
    public float m_SpeedU = 0.1F;
    // V方向移动速率
    public float m_SpeedV = -0.1F;

    void Awake()
    {
        render = GetComponent<Renderer>();
    }
    void Update()
    {
        // At Time.time 5 with the default speeds the offset is (0.5, -0.5); the offset grows
        // without bound instead of wrapping.
        float offsetU = Time.time * m_SpeedU;
        // 获取时间偏移量
        float offsetV = Time.time * m_SpeedV;
        // 拆分向量对应坐标
        if (render)
        {
            // Renderer.material gives this renderer its own material instance, so only this object
            // scrolls.
            render.material.mainTextureOffset = new Vector2(offsetU, offsetV);
        }
    }
}
