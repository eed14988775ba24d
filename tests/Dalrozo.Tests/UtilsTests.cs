/*
 * These tests check the utility classes without starting a server: the encrypter round trip, the
 * password hasher, the connection factory's decryption and lookup errors, and the settings reader
 * with its required and optional keys.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Dalrozo.Utils;
using Npgsql;
using Xunit;

namespace Dalrozo.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void EncrypterRoundTripsAndLeavesEmptyAlone()
        {
            var encrypter = new DalrozoEncrypter();
            var cipher = encrypter.Encrypt("mot de passe é");

            Assert.NotEqual("mot de passe é", cipher);
            Assert.Equal("mot de passe é", encrypter.Decrypt(cipher));
            // An empty string decrypts to an empty string.
            Assert.Equal("", encrypter.Decrypt(""));
        }

        [Fact]
        public void PasswordHasherAcceptsTheRightPasswordOnly()
        {
            var hasher = new PasswordHasher();
            // A fixed 16-byte salt makes the hash reproducible within the test.
            var salt = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
            var hash = hasher.HashPassword("secret", salt);

            Assert.True(hasher.VerifyHashedPassword(hash, salt, "secret"));
            // A password that differs only in case is rejected.
            Assert.False(hasher.VerifyHashedPassword(hash, salt, "Secret"));
        }

        [Fact]
        public void ConnectionFactoryDecryptsTheNpgsqlPassword()
        {
            var encrypted = new DalrozoEncrypter().Encrypt("pgsecret");
            // The password is stored encrypted in the string. The factory must hand Npgsql the
            // clear value.
            var connection = new ConnectionFactory().CreateConnection("Host=127.0.0.1;Database=dalrozo;Username=dalrozo;Password=" + encrypted, "Npgsql");

            Assert.IsType<NpgsqlConnection>(connection);
            Assert.Equal("pgsecret", new NpgsqlConnectionStringBuilder(connection.ConnectionString).Password);
        }

        [Fact]
        public void ConnectionFactoryRefusesUnknownProvidersAndNames()
        {
            var factory = new ConnectionFactory();

            Assert.IsType<NpgsqlConnection>(factory.CreateConnection("Dalrozo"));
            // "npgsql" in lower case is refused, so the provider name is matched with case taken
            // into account.
            Assert.Equal("provider name not found", Assert.Throws<Exception>(() => factory.CreateConnection("Host=x", "npgsql")).Message);
            Assert.Contains("not found", Assert.Throws<Exception>(() => factory.CreateConnection("Absente")).Message);
        }

        [Fact]
        public void SettingsReadTheConfigFileAndRequireTheirKey()
        {
            // The key looked up in upper case is found. Passing false as the third argument
            // returns null for a missing key, while the default throws KeyNotFoundException.
            Assert.Equal("Dalrozo", Settings.GetSettingValue("DATABASENAME", "appSettings"));
            Assert.Null(Settings.GetSettingValue("ABSENTE", "appSettings", false));
            Assert.Throws<KeyNotFoundException>(() => Settings.GetSettingValue("ABSENTE", "appSettings"));
        }
    }
}
