// Stand-in for the Unity parts the ranking window uses beyond the core: CanvasGroup (its alpha,
// faded by GOEffectFadeOutNormalToThin) and UI InputField (the name entry on first registration).
namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public partial class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }
}
