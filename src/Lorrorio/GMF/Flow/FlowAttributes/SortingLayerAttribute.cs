/*
 * PropertyAttribute with no members, so it marks a field and carries no data.
 */
using UnityEngine;

namespace Lorrorio.GMF.Flow.FlowAttributes
{
    public sealed class SortingLayerAttribute : PropertyAttribute { }
}
