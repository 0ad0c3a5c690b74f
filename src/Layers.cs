/*
 * Wraps layer names in Layer objects that look up their number through LayerMask.NameToLayer on
 * every use. A Layer can therefore be passed wherever a layer int is wanted, and several can be
 * combined into a bitmask with GetMask.
 */
using UnityEngine;

/// <summary>
/// The physics layers by name. A Layer reads as its number wherever an int is wanted.
/// </summary>
public static class Layers
{
    public class Layer
    {
        public readonly string name;

        public Layer(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// NameToLayer returns -1 for a name the project does not define.
        /// </summary>
        public int id { get { return LayerMask.NameToLayer(name); } }

        public static implicit operator int(Layer layer)
        {
            return layer.id;
        }
    }

    public static readonly Layer Player = new Layer("Player");
    public static readonly Layer PlayerGhost = new Layer("PlayerGhost");
    public static readonly Layer Enemy = new Layer("Enemy");
    public static readonly Layer EnemyProjectiles = new Layer("EnemyProjectiles");
    public static readonly Layer PlayerProjectiles = new Layer("PlayerProjectiles");
    public static readonly Layer Ground = new Layer("Ground");
    public static readonly Layer Platform = new Layer("Platform");
    public static readonly Layer JumpDown = new Layer("JumpDown");
    public static readonly Layer Crowd = new Layer("Crowd");
    public static readonly Layer HideSpot = new Layer("HideSpot");

    public static int GetMask(params Layer[] layers)
    {
        int mask = 0;
        foreach (Layer layer in layers)
        {
            // Each layer sets the bit at its number: layers 8 and 9 give 256 | 512 = 768.
            mask |= 1 << layer.id;
        }
        return mask;
    }
}
