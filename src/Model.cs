/*
 * Singleton holding the parsed configuration and a server-availability flag. LoadConfig must
 * succeed before CheckServerAlive, which reads the check URL from Config.
 */
using System;
using System.Linq;
using UnityEngine;

public class Model{

	public static readonly Model Instance = new Model();

	public Configuration Config{
		get;
		private set;
	}
	#region Check

	public bool ServerAlive{get; private set;}

	private const string KEY_SERVER_ALIVE = "Server StarDraw Available";

	public Model(){
		this.ServerAlive = false;
	}

	public void CheckServerAlive(Action<bool> callback = null){
		if (!string.IsNullOrEmpty (this.Config.UrlCheckServerAlive)) {
			Loader.Get<string>(this.Config.UrlCheckServerAlive,(request)=>{
				string result = request.Data;
				Debug.LogWarning("CheckServerAlive: " + result);
				// The server counts as alive only when the response contains the marker text;
				// ServerAlive is set to true here and never reset to false in this class.
				if(result.Contains(KEY_SERVER_ALIVE)){
					this.ServerAlive = true;
					if(callback != null){
						callback(true);
					}

				}else if(callback != null){
					callback(false);
				}
			},null);
		}
	}

	#endregion

	public bool LoadConfig(){
		string text = null;
		if (PathHelper.ConfigPath.IsResource) {
			text = FileUtils.ReadAllTextResource(PathHelper.ConfigPath.ResourcePath);
		} else {
			text = FileUtils.ReadAllText(PathHelper.ConfigPath.MainPath);
		}
		// On empty text Config keeps any earlier value, yet the method still returns false.
		if (!string.IsNullOrEmpty (text)) {
			Config = Configuration.Parse (text);
		}

		if (string.IsNullOrEmpty (text) || Config == null) {
			return false;		
		}
		return true;
	}

}
