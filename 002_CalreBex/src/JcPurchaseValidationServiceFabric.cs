/*
 * Builds purchase validation services. A request object is serialized to JSON with LitJson,
 * RSA-encrypted with the configured public key, prefixed with the publisher id, and posted as
 * plain text to the path that matches the service name. The returned JcPurchaseValidationService
 * must be stepped with MoveNext to get the result. EncryptDataAsync does the same encryption on a
 * new thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using WWWJC;

public class JcPurchaseValidationServiceFabric
{
    const string ServerUrl = "http://purchasevalidation.example:473";

    //instance

    public JcPurchaseValidationService JcPurchaseValidationService
    {
        get;
        private set;
    }//e instance

    //private

    private static string GetServiceUrlByName(JcPurchaseValidationServiceName serviceName)
    {
        // For example, PurchaseStatusAndroid gives ServerUrl followed by "/purchasestatus/google".
        return string.Format("{0}/{1}", ServerUrl, GetServicePathByName(serviceName));
    }

    private static string GetServicePathByName(JcPurchaseValidationServiceName serviceName)
    {
        switch (serviceName)
        {
            case JcPurchaseValidationServiceName.PurchaseStatusItunes:
                return "purchasestatus/apple";
            case JcPurchaseValidationServiceName.PurchaseStatusAndroid:
                return "purchasestatus/google";
            default:
                // Any other enum value throws, so a new service name needs its own case here.
                throw new System.Collections.Generic.KeyNotFoundException(string.Format("GetServicePathByName not found url for {0}", serviceName));
        }
    }

    private static string EncryptData(string data)
    {
        return JcPurchaseValidationProtection.RSAEncryptToB64(data);
    }

    public static void EncryptDataAsync( string data, Action<string> onEncrypt )
    {
        // onEncrypt runs on the worker thread, not on Unity's main thread, so it should not call
        // most Unity APIs directly.
        var thread = new Thread(() =>
        {
            string result = JcPurchaseValidationProtection.RSAEncryptToB64(data);
            onEncrypt(result);
        } );

        thread.Priority = ThreadPriority.Normal;
        thread.Start();
    }
    //e private
    //outside
    public static JcPurchaseValidationService GetService( JcPurchaseValidationAndroidRequest jcPurchasevalidationAndroidRequest)
    {
        var jsonData = LitJson.JsonMapper.ToJson(jcPurchasevalidationAndroidRequest);
        // Encryption here is synchronous and runs on the calling thread before the HTTP object is
        // created.
        string data = EncryptData(jsonData);
        return GetService(data, JcPurchaseValidationServiceName.PurchaseStatusAndroid);
    }

    public static JcPurchaseValidationService GetService(JcPurchaseValidationItunesRequest jcPurchaseValidationItunesRequest)
    {
        var jsonData = LitJson.JsonMapper.ToJson(jcPurchaseValidationItunesRequest);
        string data = EncryptData(jsonData);
        return GetService(data, JcPurchaseValidationServiceName.PurchaseStatusItunes);
    }

    public static JcPurchaseValidationService GetService(string encryptData, JcPurchaseValidationServiceName serviceName)
    {
        string url = GetServiceUrlByName(serviceName);

        JcHTTP http = new JcHTTP(url, encryptData, JcHTTPDataType.TextPlain, JcHTTPRequestType.POST);
        return new JcPurchaseValidationService(http);
    }
    //e outside
}
