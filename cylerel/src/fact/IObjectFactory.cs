/*
 * Internal contract to create an object from a type and arguments, and later release it.
 */
using System;

namespace cylerel.fact
{
    internal interface IObjectFactory
    {
        object CreateObject(Type type, params object[] args);
        void ReleaseObject(object obj);
    }
}
