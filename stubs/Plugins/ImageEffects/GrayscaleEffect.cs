// Stand-in for Unity's standard-asset image effect GrayscaleEffect: it renders nothing.
public class GrayscaleEffect : PostEffectsBase
{
}
