// Stand-in for UnityEngine's ParticleSystem: settings and play state, no particles; the module structs
// write through to their system.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float duration = 5f;
        [SerializeField] float startLifetimeMultiplier = 5f;
        [SerializeField] bool emissionEnabled = true;
        [SerializeField] float rateOverTimeMultiplier = 10f;
        [SerializeField] Vector3 shapeBox = new Vector3(1f, 1f, 1f);

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Unity's Play also starts emission and by default plays child systems. Here it only
            // sets isPlaying, which nothing in this class clears again.
            isPlaying = true;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration { get { return system.duration; } set { system.duration = value; } }
            public float startLifetimeMultiplier
            {
                get { return system.startLifetimeMultiplier; }
                set { system.startLifetimeMultiplier = value; }
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
            public float rateOverTimeMultiplier
            {
                get { return system.rateOverTimeMultiplier; }
                set { system.rateOverTimeMultiplier = value; }
            }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Vector3 box { get { return system.shapeBox; } set { system.shapeBox = value; } }
        }
    }
}
