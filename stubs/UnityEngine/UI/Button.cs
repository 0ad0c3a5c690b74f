// Stand-in for UnityEngine.UI's Button: a Selectable; its pointer handling is the Selectable's.
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
    }
}
