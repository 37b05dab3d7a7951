/*
 * Hands out one instance per Type for the whole process, kept in a static Hashtable that is
 * created lazily under _Lock. CreateObject checks the table without locking, then checks again
 * under the lock before constructing, so racing callers asking for the same type get the same
 * object. Releasing an object disposes it if it is IDisposable and drops its entry.
 */
using System;
using System.Collections;
using System.Reflection;

namespace cylerel.fact
{
	/// <summary>
	/// Singleton对象工厂类，该类中创建的对象在程序生命周期内保持单实例
	/// </summary>
	public sealed class SingletonObjectFactory : IObjectFactory
	{
		private static Hashtable _CachedObjects = null;

		private static object _Lock = new object();

		private Hashtable CachedObjects
		{
			get 
			{ 
				if( _CachedObjects != null ) return( _CachedObjects );
				lock( _Lock )
				{
					if( _CachedObjects == null )
						_CachedObjects = new Hashtable();

					return( _CachedObjects );
				}
			}
		}

		public object CreateObject(Type type, params object[] args)
		{
			if( CachedObjects.Contains( type ) )
				return( CachedObjects[ type ] );

			lock( _Lock )
			{
				// args matter only on the first call for a type; later calls return the stored
				// object whatever arguments they pass.
				if( CachedObjects.Contains( type ) )
					return( CachedObjects[ type ] );

				//构造函数
				object obj = Activator.CreateInstance(type, args);

				CachedObjects.Add( type, obj );
				return( obj );
			}
		}

		/// <param name="assemblyName"></param>
		/// <param name="typeName"></param>
		/// <returns></returns>
		public object CreateObject(string assemblyName, string typeName)
		{
			// A type name that is not in the assembly yields null, and the Hashtable lookup in
			// CreateObject then throws ArgumentNullException.
			Type type = Assembly.Load(assemblyName).GetType(typeName);

			return( CreateObject(type, null) );
		}

		/// <param name="obj"></param>
		public void ReleaseObject(object obj)
		{
			//Disposable Objects
			if( obj is IDisposable )
				((IDisposable)obj).Dispose();

			lock( _Lock )
			{
				// Removes the entry for the object's runtime type, whichever instance is stored
				// under it.
				CachedObjects.Remove( obj.GetType() );
			}
		}

		/// <param name="type"></param>
		public void ReleaseObject(Type type)
		{
			object obj = CachedObjects[type];

			if( obj != null )
			{
				//Disposable Objects
				if( obj is IDisposable )
					((IDisposable)obj).Dispose();

				lock( _Lock )
				{
					CachedObjects.Remove( obj.GetType() );
				}
			}

		}
	}
}
