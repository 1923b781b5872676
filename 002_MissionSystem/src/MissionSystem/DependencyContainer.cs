using System;
using System.Collections.Generic;

namespace MissionSystem
{
    /// <summary>
    /// The mission system's parts, by the type they are asked for.
    /// </summary>
    public class DependencyContainer
    {
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public void AddInstance<T>(T instance)
        {
            instances[typeof(T)] = instance;
        }

        public T GetInstance<T>()
        {
            return (T)instances[typeof(T)];
        }
    }
}
