/*
 * Holds the configured Key and returns it as ASCII bytes, encoded again on every read.
 */
using System.Text;

namespace TaltaVel.Configuration
{
    public class AuthSettings
    {
        public string Key { get; set; }

        public byte[] JWTAuthKey
        {
            get
            {
                return Encoding.ASCII.GetBytes(Key);
            }
        }
    }
}
