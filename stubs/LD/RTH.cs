// Stand-in replacement for the maker's shared library (LD.Runtime.RTH, namespaces LD.Tools and LD.Tech): written from this project's callers.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LD.Runtime
{
	public static class RTH
	{
		// Creates type with the public constructor that takes args (trailing args may fill a params array); null on failure.
		public static object CreateObjectByType(Type type, object[] args)
		{
			if (type == null) return null;
			args = args ?? new object[0];
			try
			{
				foreach (ConstructorInfo c in type.GetConstructors().OrderBy(c => IsParams(c.GetParameters()) ? 1 : 0))
				{
					object[] a = Match(c.GetParameters(), args);
					if (a != null) return c.Invoke(a);
				}
				Trace.WriteLine("CreateObjectByType: no constructor of " + type.FullName + " matches the arguments");
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Trace.WriteLine("CreateObjectByType(" + type.FullName + "): " + e);
			}
			return null;
		}

		static bool IsParams(ParameterInfo[] ps) => ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);

		static bool Fits(Type t, object o) => o == null ? !t.IsValueType || Nullable.GetUnderlyingType(t) != null : t.IsInstanceOfType(o);

		static object[] Match(ParameterInfo[] ps, object[] args)
		{
			int n = ps.Length, fixedCount = IsParams(ps) ? n - 1 : n;
			if (fixedCount == n ? args.Length != n : args.Length < fixedCount) return null;
			object[] r = new object[n];
			for (int i = 0; i < fixedCount; i++)
			{
				if (!Fits(ps[i].ParameterType, args[i])) return null;
				r[i] = args[i];
			}
			if (fixedCount == n) return r;
			Type at = ps[n - 1].ParameterType, et = at.GetElementType();
			if (args.Length == n && Fits(at, args[n - 1]))
			{
				r[n - 1] = args[n - 1];
				return r;
			}
			Array arr = Array.CreateInstance(et, args.Length - fixedCount);
			for (int i = fixedCount; i < args.Length; i++)
			{
				if (!Fits(et, args[i])) return null;
				arr.SetValue(args[i], i - fixedCount);
			}
			r[n - 1] = arr;
			return r;
		}

		// Starts exe with args; waitMs > 0 waits that long for it to end. Throws when it cannot be started.
		public static void RunEXE(string exe, string args, int waitMs)
		{
			if (string.IsNullOrEmpty(exe) || !File.Exists(exe)) throw new FileNotFoundException("Program not found", exe);
			Process p = Process.Start(new ProcessStartInfo(exe, args ?? string.Empty) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(exe)) });
			if (p == null) throw new InvalidOperationException("Program not started: " + exe);
			if (waitMs > 0) p.WaitForExit(waitMs);
		}
	}
}

// Empty namespaces do not reach other assemblies; an internal type makes each one exist there.
namespace LD.Tools { static class NamespaceMarker { } }
namespace LD.Tech { static class NamespaceMarker { } }
