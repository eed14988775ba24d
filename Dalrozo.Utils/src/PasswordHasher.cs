using System.Security.Cryptography;
using System.Text;
using System.Linq;
using Konscious.Security.Cryptography;

namespace Dalrozo.Utils
{
    /// <summary>
    /// Hachage sert a prendre des mot de passe ou des choses du style en claire pour pourvoir les stocker sous une forme cryptee
    /// </summary>
    public class PasswordHasher
    {      
        /// <summary>
        /// Stored hashes depend on salt, parallelism, iterations, memory size and output length.
        /// Changing any of them makes existing hashes stop matching.
        /// </summary>
        public byte[] HashPassword(string password, byte[] salt)
        {
            using (var argon2 = new Argon2id(Encoding.UTF8.GetBytes(password)))
            {
                argon2.Salt = salt;
                argon2.DegreeOfParallelism = 4; // Number of threads
                argon2.Iterations = 3; // Number of iterations
                // 65536 KB means each hash call uses about 64 MB of memory.
                argon2.MemorySize = 65536; // Memory cost in KB

                return argon2.GetBytes(16);
            }
        }

        /// <summary>
        /// The caller must pass the same salt that was used when hashedPassword was created.
        /// </summary>
        public bool VerifyHashedPassword(byte[] hashedPassword, byte[] salt, string providedPassword)
        {
            var hashedProvidedPassword = HashPassword(providedPassword, salt);            
            return hashedProvidedPassword.SequenceEqual(hashedPassword);
        }
    }
}
