// Stand-in for Unity's standard-asset image effect ColorCorrectionEffect: it renders nothing.
public class ColorCorrectionEffect : PostEffectsBase
{
}
