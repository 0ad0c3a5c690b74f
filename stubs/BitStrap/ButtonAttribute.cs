// Stand-in for BitStrap's ButtonAttribute: marks a method that the inspector shows as a button.
using System;

namespace BitStrap
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
    }
}
