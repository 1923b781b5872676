/*
 * Returns every value of enum T as a typed sequence built from Enum.GetValues; a non-enum T
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StaticHelpers
{
	public static class EnumHelpers
	{
		public static IEnumerable<T> GetValues<T>() 
		{
			return Enum.GetValues(typeof(T)).Cast<T>();
		}
	}
}
