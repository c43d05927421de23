using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
/// <summary>
/// Requests leave RSA-encrypted with the public key. Responses return AES-encrypted with a key that
/// also depends on the device id.
/// </summary>
public class JcPurchaseValidationProtection
{
    /// <summary>
    /// These are read from settings once, on first use of the class. Later changes to the settings
    /// asset are not seen.
    /// </summary>
    static string RsaB64PublicKey = JcPurchaseValidationSettings.GetRsaB64PublicKey();//The PUBLIC KEY is shared between the server(Cloud API) and the client
    static string AESKeyB64 = JcPurchaseValidationSettings.GetAESKeyB64();//The AES KEY is shared between the server(Cloud API) and the client
    static string AESIVB64 = JcPurchaseValidationSettings.GetAESIVB64Key();//The AES IV is shared between the server(Cloud API) and the client
    static string JCId = JcPurchaseValidationSettings.GetId();
    private static string _initedDeviceId;
    private static RSACryptoServiceProvider csp;
    private static AesCryptoServiceProvider aes;
    #region AES IV KEY CRYPT

    private static string InitedDeviceId
    {
        get
        {
            return _initedDeviceId;
        }
    }

    /// <summary>
    /// Must run before AESWithIdDecrypt, because the id is the XOR key that turns the stored AES
    /// key into the real one.
    /// </summary>
    public static void Init( string deviceId )
    {
        _initedDeviceId = deviceId;
    }

    private static RSAParameters LoadRsaPublicKey()
    {
        byte[] decodedPubByte = System.Convert.FromBase64String(RsaB64PublicKey);
        RSAParameters params_RSA = LoadRsaPublicKey(decodedPubByte);
       
        return params_RSA;
    }

    /// <summary>
    /// AES decrypt the string data.
    /// 1- Convert string to base64 bytes
    /// 2- Declare the AES crypto
    /// 3- AES setting :Mode CBC
    /// 4- AES setting :Padding PKCS7 ansi compatible
    /// 5- Append the AES initialization vector
    /// 6- Append the AES secret key
    /// 7- Create an additional bytes table buffer
    /// 8- Proceed the stream with crypto stream
    /// 9- Write data in crypto stream
    /// 10- Byte the bytes into the buffer stream
    /// 11- Write the data cryptToString = bytesBuffer.ToArray();
    /// </summary>
    public static string AESWithIdDecrypt( string data )
    {
        // This is outside the try, so malformed base64 input throws FormatException to the caller
        // instead of returning null.
        byte[] bytesToDecrypt = System.Convert.FromBase64String(data); //1
        using (AesCryptoServiceProvider crypto = new AesCryptoServiceProvider()) //2
        {

            try
            {
                // Checked before any key setup. The exception is caught below, so a missing Init
                // gives null.
                if( string.IsNullOrEmpty(InitedDeviceId) )
                    throw new CryptographicException("Device id not set, please init before");
                
                crypto.Mode = CipherMode.CBC;  
                crypto.Padding = PaddingMode.PKCS7;
                crypto.IV = System.Convert.FromBase64String(AESIVB64);
                // The stored key is decoded from base64 to a UTF-8 string, XORed char by char with
                // the device id, and re-encoded as UTF-8. The byte count must be 16, 24 or 32, and
                // any XORed char at or above 0x80 adds a byte.
                crypto.Key = System.Text.Encoding.UTF8.GetBytes(DecryptXor(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(AESKeyB64)), InitedDeviceId));

                using (MemoryStream bytesBuffer = new MemoryStream())
                {
                    using (CryptoStream stream = new CryptoStream(bytesBuffer, crypto.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        stream.Write(bytesToDecrypt, 0, bytesToDecrypt.Length);
                        // FlushFinalBlock checks and strips the PKCS7 padding, so a wrong key or
                        // IV usually throws here.
                        stream.FlushFinalBlock();
                        bytesBuffer.Position = 0;
                        // WRITING THE DATA
                        byte[] decryptBytes = new byte[bytesBuffer.Length];
                        bytesBuffer.Read(decryptBytes, 0, decryptBytes.Length);
                        bytesBuffer.Close();

                        // ToArray still returns the whole buffer after Close on a MemoryStream.
                        byte[] cryptToString = bytesBuffer.ToArray();
                        return Encoding.UTF8.GetString(cryptToString);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so the caller only sees null.
                Debug.LogError(e.Message);
            }
            finally
            {
                crypto.Clear();
            }
        }
        return null;
    }

    private static String AESDecrypt(String data, String aesKeyB64, String aesIVB64)
    {
        byte[] bytesToDecrypt = System.Convert.FromBase64String(data); //1
        using (AesCryptoServiceProvider crypto = new AesCryptoServiceProvider()) //2
        {

            try
            {
                crypto.Mode = CipherMode.CBC;  
                crypto.Padding = PaddingMode.PKCS7;
                crypto.IV = System.Convert.FromBase64String(aesIVB64);
                crypto.Key = System.Convert.FromBase64String(aesKeyB64);

                using (MemoryStream bytesBuffer = new MemoryStream())
                {
                    using (CryptoStream stream = new CryptoStream(bytesBuffer, crypto.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        stream.Write(bytesToDecrypt, 0, bytesToDecrypt.Length);
                        stream.FlushFinalBlock();
                        bytesBuffer.Position = 0;
                        // WRITING THE DATA
                        byte[] decryptBytes = new byte[bytesBuffer.Length];
                        bytesBuffer.Read(decryptBytes, 0, decryptBytes.Length);
                        bytesBuffer.Close();

                        byte[] cryptToString = bytesBuffer.ToArray();
                        return Encoding.UTF8.GetString(cryptToString);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
            finally
            {
                crypto.Clear();
            }
        }
        return null;
    }

    #endregion //AES IV KEY CRYPT

    #region RSA PUBLIC CRYPT

    //Encrypt base method

    public static String RSAEncryptToB64(String dataToEncrypt) //return cryptData
    {
        // The result is JCId directly followed by the base64 ciphertext, with no separator. The
        // public key is parsed again on every call.
        return string.Format("{0}{1}", JCId, RSAEncryptToB64(dataToEncrypt, LoadRsaPublicKey()));
    }
    public static String RSAEncryptToB64(String dataToEncrypt, RSAParameters publicKeyInfo) //return cryptData
    {
        //read info here: http://msdn.microsoft.com/en-us/library/system.security.cryptography.asnencodeddata.aspx
        var byteDataToEncrypt = new Byte[0];

        using (RSACryptoServiceProvider RSA = new RSACryptoServiceProvider())
        {
            using (MemoryStream inputStream = new MemoryStream(Encoding.UTF8.GetBytes(dataToEncrypt)))
            {

                using (MemoryStream memoryStream = new MemoryStream())
                {

                    try
                    {
                        var encryptCsp = new UTF8Encoding();
                        RSA.ImportParameters(publicKeyInfo);

                        //rsa max encrypt size is 117
                        int maxEncryptSplitSize = (RSA.KeySize / 8) - 11;

                        //This should be different per application and encryption method used as its' generated.
                        Byte[] bytesForEncrpyt = new Byte[maxEncryptSplitSize];
                        byte[] encryptedBytes;

                        //We need to split the array then encrpyt and put back togher to store
                        //More info here about the rules when encrypting:  http://stackoverflow.com/questions/2138936/rsacryptoserviceprovider-decryptionerror-the-parameter-is-incorrect
                        Int32 length = 0;

                        // Each chunk is encrypted on its own and the blocks are appended. With a
                        // 1024-bit key, 300 bytes become chunks of 117, 117 and 66, giving 3
                        // blocks of 128 = 384 bytes.
                        do
                        {
                            length = inputStream.Read(bytesForEncrpyt, 0, maxEncryptSplitSize);
                            if (length != 0)
                            {
                                // Trimming a copy keeps the last, shorter chunk free of stale
                                // bytes from the previous read.
                                byte[] bytes = bytesForEncrpyt.Clone() as byte[];
                                Array.Resize<byte>( ref bytes, length);
                                // false selects PKCS#1 v1.5 padding rather than OAEP, and the
                                // decrypting side has to match.
                                encryptedBytes = RSA.Encrypt(bytes, false);
                                memoryStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                            }
                        } while (length > 0);

                        //the whole data string byte
                        byteDataToEncrypt = memoryStream.ToArray();

                    }
                    catch (Exception e)
                    {
                        // The result array is only assigned after the whole loop. Any failure
                        // therefore leaves it empty, and the method returns an empty base64
                        // string.
                        Debug.LogError(e.Message);
                    }
                    finally
                    {
                        //Clear whatever can be cleared
                        RSA.PersistKeyInCsp = false;
                    }
                }

            }
        }
        string f = Convert.ToBase64String(byteDataToEncrypt);
        return f;//Convert to base64
    }

    /// <summary>
    /// Parses a DER SubjectPublicKeyInfo blob by hand. Any unexpected tag returns an empty
    /// RSAParameters instead of throwing, so a bad key only shows up when it is imported.
    /// </summary>
    private static RSAParameters LoadRsaPublicKey(byte[] pubkey)
    {
        RSAParameters rsaKey;
        rsaKey = new RSAParameters();
        // encoded OID sequence for  PKCS #1 rsaEncryption szOID_RSA_RSA = "1.2.840.113549.1.1.1"
        byte[] SeqOID = new byte[] { 0x30, 0x0D, 0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01, 0x05, 0x00 };
        byte[] seq = new byte[15];

        // ---------  Set up stream to read the asn.1 encoded SubjectPublicKeyInfo blob  ------
        MemoryStream mem = new MemoryStream(pubkey);
        BinaryReader binr = new BinaryReader(mem);    //wrap Memory Stream with BinaryReader for easy reading
        byte bt = 0;
        ushort twobytes = 0;

        try
        {

            // Only long-form lengths (81 or 82) are accepted. A short-form length takes the else
            // branch and parsing stops. The skipped length bytes are never checked.
            twobytes = binr.ReadUInt16();
            if (twobytes == 0x8130)
            { //data read as little endian order (actual data order for Sequence is 30 81)
                binr.ReadByte();    //advance 1 byte
            }
            else if (twobytes == 0x8230)
            {
                binr.ReadInt16();   //advance 2 bytes
            }
            else
            {
                return rsaKey;
            }

            seq = binr.ReadBytes(15);       //read the Sequence OID
            if (!CompareBytearrays(seq, SeqOID))    //make sure Sequence for OID is correct
            {
                return rsaKey;
            }

            twobytes = binr.ReadUInt16();
            if (twobytes == 0x8103) //data read as little endian order (actual data order for Bit String is 03 81)
            {
                binr.ReadByte();    //advance 1 byte
            }
            else if (twobytes == 0x8203)
            {
                binr.ReadInt16();   //advance 2 bytes
            }
            else
            {
                return rsaKey;
            }

            // This is the BIT STRING's unused-bits count, which must be zero for a key.
            bt = binr.ReadByte();
            if (bt != 0x00)     //expect null byte next
            {
                return rsaKey;
            }

            twobytes = binr.ReadUInt16();
            if (twobytes == 0x8130) //data read as little endian order (actual data order for Sequence is 30 81)
            {
                binr.ReadByte();    //advance 1 byte
            }
            else if (twobytes == 0x8230)
            {
                binr.ReadInt16();   //advance 2 bytes
            }
            else
            {
                return rsaKey;
            }

            twobytes = binr.ReadUInt16();
            byte lowbyte = 0x00;
            byte highbyte = 0x00;

            if (twobytes == 0x8102) //data read as little endian order (actual data order for Integer is 02 81)
            {
                lowbyte = binr.ReadByte();  // read next bytes which is bytes in modulus
            }
            else if (twobytes == 0x8202)
            {
                highbyte = binr.ReadByte(); //advance 2 bytes
                lowbyte = binr.ReadByte();
            }
            else
            {
                return rsaKey;
            }
            // For example, 82 01 01 becomes {01, 01, 0, 0}, which reads as 257: a 2048-bit modulus
            // plus a leading zero.
            byte[] modInt = { lowbyte, highbyte, 0x00, 0x00 };   //reverse byte order since asn.1 key uses big endian order
            int modSize = BitConverter.ToInt32(modInt, 0);

            byte firstbyte = binr.ReadByte();
            // Peeks at the first modulus byte without consuming it.
            binr.BaseStream.Seek(-1, SeekOrigin.Current);

            // DER prefixes a zero when the top bit is set to keep the integer positive, but
            // RSAParameters wants the bare magnitude.
            if (firstbyte == 0x00)
            {   //if first byte (highest order) of modulus is zero, don't include it
                binr.ReadByte();    //skip this null byte
                modSize -= 1;   //reduce modulus buffer size by 1
            }

            byte[] modulus = binr.ReadBytes(modSize);   //read the modulus bytes

            if (binr.ReadByte() != 0x02)            //expect an Integer for the exponent data
            {
                return rsaKey;
            }
            // Only a short-form length is handled here. 65537 fits, encoded as 3 bytes: 01 00 01.
            int expBytes = (int)binr.ReadByte();        // should only need one byte for actual exponent data (for all useful values)
            byte[] exponent = binr.ReadBytes(expBytes);

            RSAParameters RSAKeyInfo = new RSAParameters();
            RSAKeyInfo.Modulus = modulus;
            RSAKeyInfo.Exponent = exponent;

            return RSAKeyInfo;
        }
        catch (Exception)
        {
            return rsaKey;
        }
        finally
        {
            // Closing the reader also closes the underlying memory stream.
            binr.Close();
        } 
    }

    private static int GetIntegerSize(BinaryReader binr)
    {
        byte bt = 0;
        byte lowbyte = 0x00;
        byte highbyte = 0x00;
        int count = 0;
        bt = binr.ReadByte();
        if (bt != 0x02)     //expect integer
        {
            return 0;
        }
        bt = binr.ReadByte();
        if (bt == 0x81)
        {
            count = binr.ReadByte();
        }
        else if (bt == 0x82)
        {
            highbyte = binr.ReadByte();
            lowbyte = binr.ReadByte();
            byte[] modint = { lowbyte, highbyte, 0x00, 0x00 };
            count = BitConverter.ToInt32(modint, 0);
        }
        else
        {
            count = bt;     // we already have the data size
        }

        while (binr.ReadByte() == 0x00)
        {   //remove high order zeros in data
            count -= 1;
        }
        binr.BaseStream.Seek(-1, SeekOrigin.Current);       //last ReadByte wasn't a removed zero, so back up a byte
        return count;
    }

    #endregion //RSA PUBLIC CRYPT

    #region XOR CRYPT


    /// <summary>
    /// Decrypt the XOR key encrypted string
    /// </summary>
    public static string DecryptXor(String input, string keyWord)
    {
        //read it here: http://en.wikipedia.org/wiki/XOR_cipher
        var charKeyWord = keyWord.ToCharArray();

        var charOut = new char[input.Length];

        for (int i = 0; i < input.Length; i++)
        {
            charOut[i] = (char)(input[i] ^ charKeyWord[(i % charKeyWord.Length)]);
        }

        return new string(charOut);
    }
    #endregion

    #region OTHER TOOLS
    /// <summary>
    /// Lengths are compared first, then bytes in order, stopping at the first mismatch.
    /// </summary>
    private static bool CompareBytearrays(byte[] a, byte[] b)
    {
        if (a.Length != b.Length)
        {
            return false;
        }
        int i = 0;
        foreach (byte c in a)
        {
            if (c != b[i])
            {
                return false;
            }
            i++;
        }
        return true;
    }
    #endregion
}
