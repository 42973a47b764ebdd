/*
 * Declares two enums: a floating-point width choice and the kinds of JSON value.
 */
using System;

namespace YMMJSONUtils{
	public enum FloatSize{
		Double,
		Single
			
	}
			
	public enum JObjectKind{
		Object,     // {}
		Array,      // []
		String,     // ""
		Number,     // []{}".-
		Boolean,    // true false
		Null        // null
	}
}
