// Pixel shader of PtMultiPostFxEffect (ps_2_0): shifts the hue, scales the saturation and adds
// brightness. Compiled to PtMultiPostFxEffect.ps by the Windows SDK's fxc (see Eltevo.csproj).

sampler2D Input : register(s0);

// Hue shift in degrees (-180 to 180); 0 leaves the hue as it is.
float HueShift : register(c0);
// Saturation change (-1 to 1): the chroma is scaled by 1 + Saturation; -1 gives gray.
float Saturation : register(c1);
// Brightness added to each channel (-1 to 1).
float Brightness : register(c2);

float4 main(float2 uv : TEXCOORD) : COLOR
{
    float4 color = tex2D(Input, uv);
    // WPF hands in premultiplied colour: work on the straight colour.
    float3 rgb = color.a > 0 ? color.rgb / color.a : float3(0, 0, 0);

    // Luma and chroma (YIQ); the hue is the angle of the chroma, the saturation its length.
    float y = dot(rgb, float3(0.299, 0.587, 0.114));
    float i = dot(rgb, float3(0.596, -0.274, -0.322));
    float q = dot(rgb, float3(0.211, -0.523, 0.312));

    float s, c;
    sincos(radians(HueShift), s, c);
    float chroma = 1 + Saturation;
    float i2 = (i * c - q * s) * chroma;
    float q2 = (i * s + q * c) * chroma;

    rgb = float3(y + 0.956 * i2 + 0.621 * q2,
                 y - 0.272 * i2 - 0.647 * q2,
                 y - 1.106 * i2 + 1.703 * q2);
    rgb = saturate(rgb + Brightness);

    return float4(rgb * color.a, color.a);
}
