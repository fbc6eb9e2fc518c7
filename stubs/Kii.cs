// Stand-in for the Kii Cloud SDK (KiiCorp.Cloud.Storage), a sign-in and cloud-storage service that can't be
// had here. Only the members that the game calls. Users and saved objects are plain files in the folder "kii"
// under Application.persistentDataPath, so an account made in one run logs in the next. Callbacks run before
// the call returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace KiiCorp.Cloud.Storage
{
    public class CloudException : Exception
    {
        public CloudException(int status, string body) : base(body) { Status = status; Body = body; }
        public int Status { get; private set; }
        public string Body { get; private set; }
    }

    public class ConflictException : CloudException
    {
        public ConflictException(string body) : base(409, body) { }
    }

    /// <summary>
    /// This stub never throws NetworkException, since nothing leaves the machine; the real SDK
    /// throws it when a request cannot reach the service.
    /// </summary>
    public class NetworkException : Exception
    {
        public NetworkException(Exception inner) : base("network", inner) { }
    }

    public class KiiUser
    {
        private readonly string m_Email;

        KiiUser(string username, string email) { Username = username; m_Email = email; }

        public string Username { get; private set; }
        public static KiiUser CurrentUser { get; private set; }

        static string UserFile(string username)
        {
            if (username == null || !Regex.IsMatch(username, "^[A-Za-z0-9._-]{3,64}$"))
                throw new CloudException(400, "invalid username");
            return Path.Combine(Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "kii", "users")).FullName, username);
        }

        public static void LogOut() { CurrentUser = null; }

        public static void LogIn(string username, string password, Action<KiiUser, Exception> callback)
        {
            try
            {
                string file = UserFile(username);
                string[] saved = File.Exists(file) ? File.ReadAllLines(file) : null;
                if (saved == null || saved[0] != password) throw new CloudException(400, "invalid_grant");
                CurrentUser = new KiiUser(username, saved[1]);
            }
            catch (CloudException e)
            {
                callback(null, e);
                return;
            }
            callback(CurrentUser, null);
        }

        public static Builder BuilderWithName(string username) { return new Builder(username); }

        public void Register(string password, Action<KiiUser, Exception> callback)
        {
            try
            {
                string file = UserFile(Username);
                if (File.Exists(file)) throw new ConflictException("USER_ALREADY_EXISTS");
                File.WriteAllLines(file, new[] { password, m_Email ?? "" });
            }
            catch (CloudException e)
            {
                callback(this, e);
                return;
            }
            CurrentUser = this;
            callback(this, null);
        }

        public class Builder
        {
            private readonly string m_Username;
            private string m_Email;

            internal Builder(string username) { m_Username = username; }
            public Builder WithEmail(string email) { m_Email = email; return this; }
            public KiiUser Build() { return new KiiUser(m_Username, m_Email); }
        }
    }

    public static class Kii
    {
        public static KiiBucket Bucket(string name) { return new KiiBucket(name); }
    }

    public class KiiBucket
    {
        private readonly string m_Name;
        internal KiiBucket(string name) { m_Name = name; }
        public KiiObject NewKiiObject() { return new KiiObject(Path.Combine(Application.persistentDataPath, "kii", "buckets", m_Name)); }
    }

    public class KiiObject
    {
        private readonly string m_Folder;
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        internal KiiObject(string folder) { m_Folder = folder; }

        /// <summary>
        /// Values can only be set here and never read back, while the SDK's KiiObject also has
        /// getters for its fields.
        /// </summary>
        public object this[string key]
        {
            set { m_Values[key] = value; }
        }

        /// <summary>Writes the object as one JSON file in its bucket's folder.</summary>
        public void Save(Action<KiiObject, Exception> callback)
        {
            Directory.CreateDirectory(m_Folder);
            File.WriteAllText(Path.Combine(m_Folder, Guid.NewGuid().ToString("N") + ".json"), JsonSerializer.Serialize(m_Values));
            callback(this, null);
        }
    }
}
