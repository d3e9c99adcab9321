/*
 * Unity Weld adapter that turns a bound bool into an alpha value: true gives 1f, false gives 0f.
 */
using UnityWeld.Binding;

namespace Tools.UI.UnityWeld
{
    [Adapter(typeof(bool), typeof(float))]
    public class BoolToAlphaAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            return ((bool)valueIn) ? 1f : 0f;
        }
    }
}
