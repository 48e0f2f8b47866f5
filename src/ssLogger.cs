/*
 * Logging facade: the Log and LogWarning overloads have empty bodies and discard their input, and
 * only the LogError overloads forward to Unity's Debug.LogError.
 */
using System;
using UnityEngine;

public class ssLogger
{
	public ssLogger()
	{
	}

	public static void Log(object message)
	{
	}

	public static void Log(object message, UnityEngine.Object context)
	{
	}
	
	public static void LogWarning(object message)
	{
	}

	public static void LogWarning(object message, UnityEngine.Object context)
	{
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}

	public static void LogError(object message, UnityEngine.Object context)
	{
		Debug.LogError(message, context);
	}

}
