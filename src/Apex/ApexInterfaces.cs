/*
 * Shared Apex contracts: exposing a component's GameObject, runtime state re-evaluation, attribute
 * masks, read-only indexed access, sorting, and a load-balanced update. It also holds selector
 * enums for height lookup and queue ordering.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Apex
{
    public interface IGameObjectComponent
    {
        GameObject gameObject
        {
            get;
        }
    }

    public interface ISupportRuntimeStateChange
    {
        void ReevaluateState();
    }
}

namespace Apex.Common
{
    /// <summary>
    /// Tagged with EntityAttributesEnum and holds only None (0), so it supplies a zero value and no
    /// other attribute.
    /// </summary>
    [EntityAttributesEnum]
    public enum DefaultEntityAttributesEnum
    {
        None = 0,
    }

    public interface IHaveAttributes
    {
        AttributeMask attributes
        {
            get;
        }
    }
}

namespace Apex.DataStructures
{
    public enum HeightLookupType
    {
        Dictionary = 0,
        QuadTree = 1,
    }

    public interface IIndexable<T>
    {
        int count
        {
            get;
        }

        /// <summary>
        /// Exposes only a getter, so callers can read elements by index but not replace them
        /// through this interface.
        /// </summary>
        T this[int idx]
        {
            get;
        }
    }

    public interface ISortable<T>
    {
        void Sort();
        void Sort(IComparer<T> comparer);
        /// <summary>
        /// These overloads take an index and a length, so they sort a sub-range rather than the
        /// whole collection.
        /// </summary>
        void Sort(int index, int length);
        void Sort(int index, int length, IComparer<T> comparer);
    }

    public enum QueueType
    {
        Min = 0,
        Max = 1,
    }
}

namespace Apex.LoadBalancing
{
    public interface ILoadBalanced
    {
        bool repeat
        {
            get;
        }

        /// <summary>
        /// The return type is nullable, so an implementation may return null instead of a number.
        /// </summary>
        float? ExecuteUpdate(float deltaTime, float nextInterval);
    }
}
