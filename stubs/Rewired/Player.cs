// Stand-in for Rewired's Player: reads actions by name from the custom controller of its id.
namespace Rewired
{
    public class Player
    {
        public readonly int id;

        internal Player(int id)
        {
            this.id = id;
        }

        CustomController controller { get { return ReInput.controllers.GetCustomController(id); } }

        public bool GetButton(string actionName)
        {
            return controller.GetButton(actionName);
        }

        /// <summary>True on the first frame the button is held.</summary>
        public bool GetButtonDown(string actionName)
        {
            return controller.GetButton(actionName) && !controller.GetButton(actionName, true);
        }

        public float GetAxis(string actionName)
        {
            return controller.GetAxis(actionName);
        }
    }
}
