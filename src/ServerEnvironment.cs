/*
 * Chooses the server settings the client runs against: the URL, crash-reporting project, cheat
 * permission, analytics id and whether errors are shown in user-friendly form. CreateInstance
 * reads the environment type from a GameConfiguration resource and builds the matching preset. A
 * missing resource or an unrecognised type falls back to production. The Configured type instead
 * reads the whole environment from a JSON text resource, and falls back to the develop preset when
 * that file is missing.
 */
using UnityEngine;

public class ServerEnvironment
{
    /// <summary>
    /// Static values shared across the client; they are not part of any per-environment instance.
    /// </summary>
    static public string clientSalt = "CLIENT_SALT_PLACEHOLDER";
    
    static public string APP_APPLE_ID = "APPLE_APP_ID_PLACEHOLDER";
    static public string APP_GOOGLE_PLAY_ID = "GOOGLE_PLAY_APP_ID_PLACEHOLDER";
    
    static public string APPSFLYER_DEV_KEY = "APPSFLYER_DEV_KEY_PLACEHOLDER";

    static public string UNITY_CLOUD_PROJECT_DEV_ID = "UNITY_CLOUD_PROJECT_DEV_ID_PLACEHOLDER";
    static public string UNITY_CLOUD_PROJECT_QA_ID = "UNITY_CLOUD_PROJECT_QA_ID_PLACEHOLDER";
    static public string UNITY_CLOUD_PROJECT_PROD_ID = "UNITY_CLOUD_PROJECT_PROD_ID_PLACEHOLDER";
    
    public string url;
    public string name;
    public string crashReportingProjectId;
    public bool allowCheats;
    public string caldalioAnalyticsGameId;
    /// <summary>
    /// Defaults to true; among the presets, only develop and local turn it off.
    /// </summary>
    public bool userFriendlyErrorMessage = true;

    static public ServerEnvironment CreateInstance()
    {
        GameConfiguration gameConfiguration = Resources.Load("GameConfiguration") as GameConfiguration;
        if(gameConfiguration == null)
        {
            return Prod();
        }
        switch (gameConfiguration.environment)
        {
            case ServerEnvironmentType.Configured:
                return Configured();					
            case ServerEnvironmentType.Local:
                return Local();
            case ServerEnvironmentType.Develop:
                return Develop();
            case ServerEnvironmentType.Working:
                return Working();
            case ServerEnvironmentType.Production:
                return Prod();
			default:
				return Prod();
		}
	}
	private static ServerEnvironment Develop()
    {
        ServerEnvironment env = new ServerEnvironment();
        env.url = "https://dev.game-server.example";
        env.name = "develop";
        env.crashReportingProjectId = UNITY_CLOUD_PROJECT_DEV_ID;
        // Develop and local allow cheats, while working and prod do not.
        env.allowCheats = true;
        env.userFriendlyErrorMessage = false;
        env.caldalioAnalyticsGameId = "ANALYTICS_GAME_ID_DEV";
        return env;
    }

    static ServerEnvironment Working()
    {
        ServerEnvironment env = new ServerEnvironment();
        env.url = "https://working.game-server.example/";
        env.name = "working";
        // Working uses the QA crash-reporting project, and develop and local share the dev one.
        env.crashReportingProjectId = UNITY_CLOUD_PROJECT_QA_ID;
        env.allowCheats = false;
        env.caldalioAnalyticsGameId = "ANALYTICS_GAME_ID_QA";
        return env;
    }
    static ServerEnvironment Prod()
    {
        ServerEnvironment env = new ServerEnvironment();
        env.url = "https://prod.game-server.example/";
        env.name = "prod";
        env.crashReportingProjectId = UNITY_CLOUD_PROJECT_PROD_ID;
        env.allowCheats = false;
        env.caldalioAnalyticsGameId = "ANALYTICS_GAME_ID_PROD";
        return env;
    }

    static ServerEnvironment Local()
    {
        ServerEnvironment env = new ServerEnvironment();
        env.url = "https://localhost:8888/";
        env.name = "local host";
        env.crashReportingProjectId = UNITY_CLOUD_PROJECT_DEV_ID;
        env.allowCheats = true;
        env.userFriendlyErrorMessage = false;
        env.caldalioAnalyticsGameId = "ANALYTICS_GAME_ID_DEV";
        return env;
    }

    static public ServerEnvironment Configured()
    {
        TextAsset configFile = (TextAsset)Resources.Load("EnvironmentCfg", typeof(TextAsset));
        if (configFile == null)
        {
            Debug.LogWarning("EnvironmentCfg.txt nout found");
            return Develop();
        }
        
        // The JSON supplies the whole environment, including the URL, in place of a preset.
        return JsonParser.ConvertJsonToObject<ServerEnvironment>(configFile.text);
    }
}
