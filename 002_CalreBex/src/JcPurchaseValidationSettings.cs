using System;
using UnityEngine;

/// <summary>
/// Holds the publisher id, the RSA public key and the AES key and IV as a ScriptableObject. It is
/// loaded once from a Resources asset and cached. If no asset is found, a new instance with the
/// placeholder field values is used instead. JcPurchaseValidationProtection reads these values
/// through the static getters.
/// </summary>
public class JcPurchaseValidationSettings : ScriptableObject
{
    #region Constants
    const String AssetName = "JcPurchaseValidationSettings";
    #endregion //Constants

    #region Variables
    const string soomSettingsPath = "Resources";
    const string soomSettingsAssetExtension = ".asset";
    public string Id = "YOU_JC_PUBLISHER_ID";
    public string RsaB64PublicKey = "YOU_B64_RSA_PUBlIC_KEY";
    public string AESKeyB64 = "YOU_B64_AES_KEY";
    public string AESIVB64 = "YOU_B64_IV_TABLE";
    private static JcPurchaseValidationSettings _instance;

    #endregion //Variables


    #region Properties

    private static JcPurchaseValidationSettings Instance
    {
        get
        {
            if (_instance == null)
            {
                // Resources.Load finds the asset by name without its extension, so the asset must
                // sit in a Resources folder under this name.
                _instance = Resources.Load(AssetName) as JcPurchaseValidationSettings;

                if (_instance == null)
                {
                    _instance = CreateInstance<JcPurchaseValidationSettings>();
                }
            }
            return _instance;
        }
    }
    #endregion //Properties


    #region Methods

    public static void Init()
    {
        // Reading name only forces Instance to load, so the asset lookup happens now rather than
        // on the first key access.
        var logHelper = Instance.name;

    }

    public static string GetId()
    {
        return Instance.Id;
    }

    public static string GetRsaB64PublicKey()
    {
        return Instance.RsaB64PublicKey;
    }

    public static string GetAESKeyB64()
    {
        return Instance.AESKeyB64;
    }

    public static string GetAESIVB64Key()
    {
        return Instance.AESIVB64;
    }

    public static void DirtyEditor()
    {
    }
    #endregion //Methods
}
