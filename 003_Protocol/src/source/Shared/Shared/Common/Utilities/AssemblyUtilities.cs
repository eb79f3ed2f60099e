/*
 * Returns the assembly that defines a type parameter, or loads an assembly by name into the
 * reflection-only context, where its code cannot run.
 */
using System.Reflection;

namespace QuameFen.Shared.Common.Utilities
{
  public class AssemblyUtilities
  {
    public AssemblyUtilities()
    {

    }

    public Assembly GetAssembly<T>()
    {
      return typeof(T).GetTypeInfo().Assembly;
    }

    public Assembly GetAssembly(string name)
    {
      return Assembly.ReflectionOnlyLoad(name);
    }
  }
}
