/*
 * Wraps a pixel shader loaded from an application resource as a WPF effect with one sampler input
 * and three double constants. Input is bound to sampler register 0. HueShift, Saturation and
 * Brightness feed constant registers 0, 1 and 2 through PixelShaderConstantCallback, which passes
 * each new value to the shader when its dependency property changes. The constructor calls
 * UpdateShaderValue for all four, so the shader starts with the current values, 0.0 for the
 * constants, instead of waiting for a first change.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Eltevo.Shaders
{
    public class PtMultiPostFxEffect : ShaderEffect
    {
        /// <summary>
        /// Left unset, the sampler uses the implicit input, the rendered image of the element the
        /// effect is applied to.
        /// </summary>
        public static readonly DependencyProperty InputProperty = RegisterPixelShaderSamplerProperty("Input", typeof(PtMultiPostFxEffect), 0);
        public PtMultiPostFxEffect()
        {
            PixelShader pixelShader = new PixelShader();
            // Pack URI into the ElteVo assembly. The .ps file must be built as a resource under
            // that name, or the shader load fails.
            pixelShader.UriSource = new Uri("pack://application:,,,/ElteVo;component/Shaders/PtMultiPostFxEffect.ps");
            PixelShader = pixelShader;

            UpdateShaderValue(InputProperty);
            UpdateShaderValue(HueShiftProperty);
            UpdateShaderValue(SaturationProperty);
            UpdateShaderValue(BrightnessProperty);
        }


        public Brush Input
        {
            get => ((Brush)GetValue(InputProperty));
            set => SetValue(InputProperty, value);
        }

        //Constants---------------

        public static readonly DependencyProperty HueShiftProperty = DependencyProperty.Register("HueShift", typeof(double), typeof(PtMultiPostFxEffect), new UIPropertyMetadata(0.0, PixelShaderConstantCallback(0)));
        /// <summary>
        /// The index given to each callback must match the constant register the compiled shader
        /// reads; the double reaches the shader as a float.
        /// </summary>
        public static readonly DependencyProperty SaturationProperty = DependencyProperty.Register("Saturation", typeof(double), typeof(PtMultiPostFxEffect), new UIPropertyMetadata(0.0, PixelShaderConstantCallback(1)));
        public static readonly DependencyProperty BrightnessProperty = DependencyProperty.Register("Brightness", typeof(double), typeof(PtMultiPostFxEffect), new UIPropertyMetadata(0.0, PixelShaderConstantCallback(2)));


        public double HueShift
        {
            get => ((double)GetValue(HueShiftProperty));
            set => SetValue(HueShiftProperty, value);
        }

        public double Saturation
        {
            get => ((double)GetValue(SaturationProperty));
            set => SetValue(SaturationProperty, value);
        }

        public double Brightness
        {
            get => ((double)GetValue(BrightnessProperty));
            set => SetValue(BrightnessProperty, value);
        }
    }
}
