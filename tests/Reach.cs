using System;
using System.Reflection;

// The tests reach a program's own fields and handlers by name, on its type or a type it derives from.
static class Reach
{
	// the first method named Name that takes as many arguments
	public static object Call(object O, string Name, params object[] Args)
	{
		for (Type T = O.GetType(); ; T = T.BaseType)
			foreach (MethodInfo M in T.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if (M.Name == Name && M.GetParameters().Length == Args.Length)
					return M.Invoke(O, Args);
	}

	public static T Get<T>(object O, string Name)
	{
		for (Type Of = O.GetType(); ; Of = Of.BaseType)
			if (Of.GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) is FieldInfo F)
				return (T)F.GetValue(O);
	}
}
