using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads a URL on the Timer host as text (string) or bytes (byte[]).
/// </summary>
public class Loader
{
	public class Request<T>
	{
		public string Url { get; internal set; }
		public T Data { get; internal set; }
		public string Error { get; internal set; }
	}

	/// <summary>
	/// Exactly one of the callbacks runs, once the download ends; either may be null.
	/// </summary>
	public static void Get<T>(string url, Action<Request<T>> onComplete, Action<Request<T>> onError)
	{
		Timer.RunThread(Load(url, onComplete, onError));
	}

	private static IEnumerator Load<T>(string url, Action<Request<T>> onComplete, Action<Request<T>> onError)
	{
		Request<T> request = new Request<T> { Url = url };
		var www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			request.Error = www.error;
		}
		else if (typeof(T) == typeof(string))
		{
			request.Data = (T)(object)www.text;
		}
		else if (typeof(T) == typeof(byte[]))
		{
			request.Data = (T)(object)www.bytes;
		}
		else
		{
			request.Error = "Loader: unsupported type " + typeof(T).Name;
		}

		if (request.Error != null)
		{
			Debug.LogWarning("Loader.Get(" + url + ") error: " + request.Error);
			if (onError != null)
			{
				onError(request);
			}
		}
		else if (onComplete != null)
		{
			onComplete(request);
		}
	}
}
