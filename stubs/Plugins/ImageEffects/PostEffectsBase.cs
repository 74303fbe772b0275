// Stand-in for Unity's standard-asset image effects base, PostEffectsBase: a camera effect that renders nothing here.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
}
