using UnityEngine;
using System.Collections;
using WWWJC;
using System;

/// <summary>
/// Wraps one JcHTTP request as an IEnumerator, so it can be stepped as a coroutine. MoveNext
/// forwards to the request until it finishes, then sets Error or Response from the reply. The reply
/// is AES-decrypted with the device id, so JcPurchaseValidationProtection.Init must have run before
/// the request completes.
/// </summary>
public class JcPurchaseValidationService : IDisposable, IEnumerator
{
    public const string ERROR_BROKEN_REPONSE = "Broken response data";
    public const string ERROR_REQUEST_ENCRYPT = "Broken request encrypt";

    public const string SERVER_ERROR_REQUEST_ENCRYPT = "ERROR_REQUEST_ENCRYPT";

    JcHTTP _http;
	public JcPurchaseValidationService(JcHTTP http)
	{
		_http = http;
	}
	
	public string Error
	{
		get;
		private set;
	}
	
	public JcPurchaseValidationResponse Response
	{
		get;
		private set;
	}

	/// <summary>
	/// An exception thrown before response is created leaves it null, and MoveNext then reports
	/// ERROR_BROKEN_REPONSE.
	/// </summary>
	private static JcPurchaseValidationResponse DecryptResponse(string responseText)
	{
		JcPurchaseValidationResponse response = null;

        try
        {
            string jsonString = JcPurchaseValidationProtection.AESWithIdDecrypt(responseText);
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(jsonString);
            response = new JcPurchaseValidationResponse();
            response.purchaseStatus = (JcPurchaseStatus) System.Enum.Parse(typeof(JcPurchaseStatus), (string)jsonData["purchaseStatus"]);
            response.sku = (string)jsonData["sku"];
        }
        catch (Exception)
        {

        }

		return response;
	}

	public object Current
	{
		get;
		private set;
	}

	public void Dispose()
	{
		_http.Dispose();
	}

	public bool MoveNext()
	{
		if (_http.MoveNext())
		{
			return true;
		}
		
		// This is reached only after the request has finished. If there is a transport error,
		// decryption is skipped and Response stays null.
		Error = _http.Error;
		
		if (string.IsNullOrEmpty(Error))
        {
            // A reply equal to this marker is mapped to ERROR_REQUEST_ENCRYPT and is never
            // decrypted.
            if ( _http.Text == SERVER_ERROR_REQUEST_ENCRYPT )
            {
                Error = ERROR_REQUEST_ENCRYPT;
                return false;
            }
            
			Response = DecryptResponse(_http.Text);
            
			if (Response == null)
			{
				Error = ERROR_BROKEN_REPONSE;
			}
		}

		return false;
	}

	public void Reset()
	{
	}
}
