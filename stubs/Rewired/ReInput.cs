// Stand-in for Rewired's ReInput: players and custom controllers made on demand by id; custom controller
// N feeds player N, element names being action names.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static bool isReady = true;

        public static readonly PlayerHelper players = new PlayerHelper();
        public static readonly ControllerHelper controllers = new ControllerHelper();

        public sealed class PlayerHelper
        {
            internal readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                Player player;
                if (!byId.TryGetValue(playerId, out player)) byId[playerId] = player = new Player(playerId);
                return player;
            }
        }

        public sealed class ControllerHelper
        {
            internal readonly Dictionary<int, CustomController> byId = new Dictionary<int, CustomController>();

            public CustomController GetCustomController(int customControllerId)
            {
                CustomController controller;
                if (!byId.TryGetValue(customControllerId, out controller)) byId[customControllerId] = controller = new CustomController();
                return controller;
            }
        }

        /// <summary>End of a frame: the buttons held now become the previous frame's.</summary>
        internal static void EndFrame()
        {
            foreach (CustomController controller in controllers.byId.Values) controller.EndFrame();
        }

        internal static void ResetState()
        {
            isReady = true;
            players.byId.Clear();
            controllers.byId.Clear();
        }
    }
}
