/*
 * Lights up a sprite once its scrolling texture reaches a window of offsets. While the texture
 * offset x is strictly between offsetStart and offsetEnd, the _FakeLight x channel rises by 1 per
 * second. When it reaches fakeLightPower, physics turns on for this object and the next mover is
 * enabled. Outside the window the light falls back toward 0, unless it has already reached full
 * power, in which case it stays lit.
 */
using UnityEngine;

public class MaterialOffsetReach : ItemMover
{
    [Header("For MaterialOffsetReach Only")]
    public float offsetStart = 0;
    public float offsetEnd = 0;
    public float fakeLightPower = 4;
    public Renderer tgtRender;

    Material mtl = null;
    protected override void Start()
    {
        // Unity gives each renderer its own copy of the material here, so other renderers are
        // unaffected; base.Start is not called.
        mtl = tgtRender.material;
        this.rigid = GetComponent<Rigidbody2D>();
    }

    protected override void Update()
    {
        Vector2 off = mtl.mainTextureOffset;
        if(off.x>offsetStart && off.x<offsetEnd)
        {
            Vector4 lightPower = mtl.GetVector("_FakeLight");
            if (lightPower.x < fakeLightPower)
            {
                // At 1 unit per second, reaching the default power of 4 from 0 takes 4 seconds.
                lightPower.x += Time.deltaTime;
                if (lightPower.x >= fakeLightPower)
                {
                    lightPower.x = fakeLightPower;
                    rigid.simulated = true;
                    if (next != null)
                    {
                        next.enabled = true;
                    }
                }
                mtl.SetVector("_FakeLight", lightPower);
            }
                
        }
        else
        {
            Vector4 lightPower = mtl.GetVector("_FakeLight");
            if (lightPower.x != fakeLightPower)
            {
                lightPower.x -= Time.deltaTime;
                if (lightPower.x <= 0)
                {
                    lightPower.x = 0;
                }
                mtl.SetVector("_FakeLight", lightPower);
            }
        }
    }
}
