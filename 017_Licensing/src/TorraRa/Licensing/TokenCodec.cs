/*
 * Sign turns a payload into UTF-8 JSON, signs it with ECDSA over SHA-256, and joins the base64
 * data and the base64 signature with a dot. Verify splits on that dot, checks the signature
 * against a public key, and deserializes only after the check passes.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace TorraRa.Licensing;

public static class TokenCodec
{
    public static string Sign(TokenPayload payload, string privateKeyBase64)
    {
        var json = JsonSerializer.Serialize(payload);
        var data = Encoding.UTF8.GetBytes(json);

        using var ecdsa = ECDsa.Create();
        // The key must be base64 of an EC private key structure, while Verify expects a
        // SubjectPublicKeyInfo public key.
        ecdsa.ImportECPrivateKey(Convert.FromBase64String(privateKeyBase64), out _);

        var signature = ecdsa.SignData(data, HashAlgorithmName.SHA256);
        return $"{Convert.ToBase64String(data)}.{Convert.ToBase64String(signature)}";
    }

    public static TokenPayload? Verify(string token, string publicKeyBase64)
    {
        var parts = token.Split('.');
        if (parts.Length != 2) return null;

        try
        {
            var data = Convert.FromBase64String(parts[0]);
            var sig  = Convert.FromBase64String(parts[1]);
            var pub  = Convert.FromBase64String(publicKeyBase64);

            using var ecdsa = ECDsa.Create();
            ecdsa.ImportSubjectPublicKeyInfo(pub, out _);

            if (!ecdsa.VerifyData(data, sig, HashAlgorithmName.SHA256))
                return null;

            return JsonSerializer.Deserialize<TokenPayload>(data);
        }
        catch
        {
            // Bad base64, a rejected key or unreadable JSON all end here, so callers get null,
            // just as for a bad signature.
            return null;
        }
    }
}
