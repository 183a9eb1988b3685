/*
 * Builds and checks signed authorization strings. Generate returns a pipe-delimited code whose
 * last field is an HMAC-SHA1 over the client id, user id, timestamp and a random nonce.
 * GenerateApiKeyHashAsync signs an HTTP request with HMAC-SHA512 keyed by the API key and returns
 * a colon-delimited header value. ParseApiKeyHash splits such a value back into its fields.
 * IsValidApiKeyHash then recomputes the signature through the same CreateRequestSignature, so
 * sender and checker must build the signed string byte for byte alike.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using LormeNix.Foundation.Core.RESTClient;

namespace LormeNix.Foundation.Core
{
    public static class AuthCodeGenerator
    {
        public static string Generate(string clientId, string userId, string clientSignatureKey)
        {
            var timestamp = GetEpochTimestamp();
            string nonce = GetNonce().ToString();
            // The hash covers the raw client and user ids, but the returned code carries them
            // base64-encoded, so a checker must decode the first two fields before recomputing;
            // timestamp and nonce appear unchanged in both.
            string baseString = $"{clientId}|@@|{userId}|@@|{timestamp}|@@|{nonce}";

            string hashValue = ComputeHMACSHA1(baseString, clientSignatureKey);
            return $"{EncodeToBase64(clientId)}|@@|{EncodeToBase64(userId)}|@@|{timestamp}|@@|{nonce}|@@|{hashValue}";
        }

        static int GetNonce()
        {
            var bytes = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            // The unsigned modulo gives 0..999997 and the +1 shifts that to 1..999998, which
            // always fits in int. For example, a raw value of 1000000 gives 1000000 % 999998 = 2,
            // plus 1 = 3.
            return (int)(BitConverter.ToUInt32(bytes, 0) % 999998) + 1;
        }

        public static async Task<string> GenerateApiKeyHashAsync(string appId, string apiKey, string clientName,
            HttpRequestMessage request)
        {
            if (string.IsNullOrWhiteSpace(appId)) throw new ArgumentException(nameof(appId));
            if (string.IsNullOrWhiteSpace(apiKey)) throw new ArgumentException(nameof(apiKey));
            if (string.IsNullOrWhiteSpace(clientName)) throw new ArgumentException(nameof(clientName));
            if (request == null) throw new ArgumentNullException(nameof(request));

            // Indicates when request was made... Used in preventing replay-attacks...
            string timestampUtc = GetEpochTimestamp();
            // Used to uniquely identify individual message requests to prevent replay-attacks...
            var nonce = Guid.NewGuid().ToString("N");
            // Construct Signature String (composed of multiple request properties)
            // Method + requestUri + requestContentBase64String + timestamp + nonce + appID + clientName
            // Note that the API key is NOT included in the request message... This is important because API Keys should never travel over the wire in plaintext.
            string signature = await CreateRequestSignature(request, true, timestampUtc, nonce, appId, clientName, apiKey);
            // ParseHash expects exactly five ':'-separated pieces, so an appId or clientName
            // containing ':' makes this value unparseable. The signature is hex and the nonce is
            // 32 hex digits, so neither adds a separator.
            return $"{appId}:{signature}:{nonce}:{timestampUtc}:{clientName}";
        }

        private static async Task<string> CreateRequestSignature(
           HttpRequestMessage request,
           bool includeQueryStrings,
           string timestampUtc,
           string nonce,
           string appId,
           string clientName,
            string apiKey
       )
        {
            // The clone shares the original Content object, so the body hashed below is the same
            // one the request later sends.
            var clonedRequest = request.Clone();
            var requestUri = clonedRequest.RequestUri;
            // For /api/Items?Id=7, PathAndQuery keeps the query, while AbsolutePath drops it to
            // /api/Items.
            var requestUrl = includeQueryStrings ? requestUri.PathAndQuery : requestUri.AbsolutePath;
            // Convert Url to lowercase, then encode to ensure platforms calculating the hash (hash calculation is case-sensitive) compute consistent hash...
            requestUrl = HttpUtility.UrlEncode(requestUrl.ToLowerInvariant());

            var httpMethod = clonedRequest.Method.Method;

            // If the request has content, read it...
            var requestContentBase64String = String.Empty;

            // Without a body the hash part stays empty, so a request with no content signs only
            // the method, the URL and the trailing fields.
            if (clonedRequest.Content != null)
            {
                // Hash the request body (or payload). Hashing repeating data (such as a file or hashing a file) is perfectly acceptable..
                var content = await clonedRequest.Content.ReadAsByteArrayAsync();
                using (var sha512 = SHA512.Create())
                {
                    requestContentBase64String = Convert.ToBase64String(sha512.ComputeHash(content));
                }
            }

            // Build the signature string...
            var data =
                $"{httpMethod}{requestUrl}{requestContentBase64String}{timestampUtc}{nonce}{appId}{clientName}";

            // The fields are concatenated with no separators, and the result is 128 lowercase hex
            // characters from the 64-byte HMAC.
            string hashValue = ComputeHMACSHA512(data, apiKey);
            return hashValue;
        }

        public static bool ParseApiKeyHash(string hash,  out string appId, out string signature, out Guid nonce,
            out long timestampUtc, out string clientName)
        {
            nonce = Guid.Empty;
            timestampUtc = 0;

            if (string.IsNullOrWhiteSpace(hash)) throw new ArgumentException(nameof(hash));
            
            var parseOk = ParseHash(hash, out appId, out signature, out var sNonce, out var sTimestamp,
                out clientName);
            // This short-circuits, so a wrong field count skips the Guid and long parsing. The
            // nonce must be exactly 32 hex digits to pass format N. On failure nonce can be
            // Guid.Empty and timestampUtc 0.
            return parseOk && Guid.TryParseExact(sNonce,"N", out nonce) && long.TryParse(sTimestamp, out timestampUtc);
        }
     
        private static bool ParseHash(string hash, out string appId, out string signature, out string nonce,
            out string timestampUtc, out string clientName)
        {
            appId = string.Empty;
            signature = string.Empty;
            nonce = string.Empty;
            timestampUtc = string.Empty;
            clientName = string.Empty;
            // Split keeps empty pieces, so a:: n:t:c written without the space still counts five,
            // with an empty signature that IsValidApiKeyHash then throws on as blank.
            var parsed = hash.Split(new[] {':'});
            var parseOk = parsed.Length == 5;
            if (parseOk)
            {
                appId = parsed[0];
                signature = parsed[1];
                nonce = parsed[2];
                timestampUtc = parsed[3];
                clientName = parsed[4];
            }
            return parseOk;
        }

        public static async Task<bool> IsValidApiKeyHash(string requiredAppId, string apiKey, string appId, string signature,
            Guid nonce, long timestampUtc, string clientName, HttpRequestMessage request, bool includeQueryStrings)
        {
            if (string.IsNullOrWhiteSpace(requiredAppId)) throw new ArgumentException(nameof(requiredAppId));
            if (string.IsNullOrWhiteSpace(apiKey)) throw new ArgumentException(nameof(apiKey));
            if (string.IsNullOrWhiteSpace(appId)) throw new ArgumentException(nameof(appId));
            if (string.IsNullOrWhiteSpace(signature)) throw new ArgumentException(nameof(signature));
            if (string.IsNullOrWhiteSpace(clientName)) throw new ArgumentException(nameof(clientName));
            if (request == null) throw new ArgumentNullException(nameof(request));

            // The app id match ignores case, but the signature is recomputed from the received
            // appId exactly as sent, so its casing still matters there.
            var isValid = requiredAppId.Equals(appId, StringComparison.OrdinalIgnoreCase);
            if (isValid)
            {
                // The timestamp and nonce strings must reproduce what the sender signed: a long
                // prints back as plain digits and format N prints lowercase, as
                // GenerateApiKeyHashAsync does. The sender always signs with query strings, so
                // callers need includeQueryStrings true to match.
                var sig = await CreateRequestSignature(request, includeQueryStrings, timestampUtc.ToString(), nonce.ToString("N"), appId.ToString(), clientName, apiKey);
                isValid = sig.Equals(signature, StringComparison.Ordinal);
            }

            return isValid;
        }

        public static string GetEpochTimestamp()
        {
            // Unix seconds don't depend on the offset, so Now yields the same value as UtcNow
            // would.
            return DateTimeOffset.Now.ToUnixTimeSeconds().ToString();
        }

        static string ComputeHMACSHA1(string baseString, string signatureKey)
        {
            using (var hmacSha1 = new HMACSHA1(Encoding.UTF8.GetBytes(signatureKey)))
            {
                hmacSha1.ComputeHash(Encoding.UTF8.GetBytes(baseString));
                // This reads the Hash property that ComputeHash filled; its 20 bytes become 40 hex
                // characters.
                return ConvertHashToByteArray(hmacSha1.Hash);
            }
        }

        public static string ComputeHMACSHA512(string baseString, string signatureKey)
        {
            using (var hmacSha512 = new HMACSHA512(Encoding.UTF8.GetBytes(signatureKey)))
            {
              
                hmacSha512.ComputeHash(Encoding.UTF8.GetBytes(baseString));
                return ConvertHashToByteArray(hmacSha512.Hash);
            }
        }

        static string ConvertHashToByteArray(byte[] hash)
        {
            // For example, bytes 0x0A,0xFF print as 0A-FF and come out as 0aff.
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        static string EncodeToBase64(string content)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(content));
        }
    }
}
