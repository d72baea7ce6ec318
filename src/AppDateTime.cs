/*
 * Holds one static, publicly writable UtcNow value shared by every caller.
 */
using UnityEngine;
using System;

public class AppDateTime
{
	public static DateTime UtcNow;
}
