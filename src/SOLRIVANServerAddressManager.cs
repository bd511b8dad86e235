/*
 * Maps an EnvType to the base server address that request paths are appended to. The
 * SOLRIVAN_SERVER environment variable can override the production address, and an unlisted type
 * gives an empty string.
 */
using UnityEngine;


public class SOLRIVANServerAddressManager
{
    public SOLRIVANServerAddressManager()
    {
    }

    public static string GetServerAddress(EnvType type)
    {
        string address = string.Empty;

        if (type == EnvType.DevelopEnv)
        {
            address = "http://192.168.16.101:9020";
        }
        else if (type == EnvType.TestEnv)
        {
            address = "http://192.168.16.101:9080";
        }
        else if (type == EnvType.ProductionEnv)
        {
            address = System.Environment.GetEnvironmentVariable("SOLRIVAN_SERVER") ?? "http://api.app-backend.example";
        }
       else if (type == EnvType.TemProductionEnv)
        {
            address = "http://203.0.113.10:5020";
        }
        return address;
    }
}
