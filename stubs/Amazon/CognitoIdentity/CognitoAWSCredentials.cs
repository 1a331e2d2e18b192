// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoIdentity): the device's identity kept in its file, one per identity
// pool; the service keeps which identity each login belongs to.
using System;
using System.Collections.Generic;
using System.IO;

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials
    {
        private readonly object @lock = new object();
        private readonly Dictionary<string, string> logins = new Dictionary<string, string>();
        private string identityId;

        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            IdentityPoolId = identityPoolId;
            Region = region;
            identityId = ReadIdentityFile();
        }

        public event EventHandler<IdentityChangedArgs> IdentityChangedEvent;

        public string IdentityPoolId { get; private set; }

        public RegionEndpoint Region { get; private set; }

        internal string Folder
        {
            get { return AwsStandIn.DeviceFolder("cognito", IdentityPoolId); }
        }

        // A login the service knows gives its identity to this device; a new one is linked to the device's identity.
        public void AddLogin(string providerName, string token)
        {
            lock (@lock)
            {
                logins[providerName] = token;
            }
            AwsStandIn.Log("login added: " + providerName);
            var link = Path.Combine(AwsStandIn.Folder("cognito", IdentityPoolId, "logins"), AwsStandIn.SafeName(providerName + " " + token) + ".txt");
            var linked = File.Exists(link) ? File.ReadAllText(link).Trim() : "";
            if (linked.Length == 0)
            {
                File.WriteAllText(link, GetIdentityId());
            }
            else if (linked != GetCachedIdentityId())
            {
                ChangeIdentity(linked);
            }
        }

        public bool ContainsProvider(string providerName)
        {
            lock (@lock)
            {
                return logins.ContainsKey(providerName);
            }
        }

        // The identity already had, or null before the first GetIdentityId/AddLogin.
        public string GetCachedIdentityId()
        {
            lock (@lock)
            {
                return identityId;
            }
        }

        // The pool's identity: the one in the local file, or a new one (then IdentityChangedEvent is raised).
        public string GetIdentityId()
        {
            lock (@lock)
            {
                if (identityId != null)
                {
                    return identityId;
                }
                // The id is made locally as region:GUID with no service call. The real SDK asks
                // the Cognito service, which can fail.
                return ChangeIdentity(ReadIdentityFile() ?? (Region != null ? Region.SystemName : "local") + ":" + Guid.NewGuid().ToString());
            }
        }

        // The device takes this identity: kept in its file, IdentityChangedEvent raised.
        private string ChangeIdentity(string newId)
        {
            string oldId;
            lock (@lock)
            {
                oldId = identityId;
                identityId = newId;
                try
                {
                    File.WriteAllText(IdentityFile, newId);
                }
                catch (IOException e)
                {
                    // The device's storage failed (its folder went away): the identity lives on in memory.
                    AwsStandIn.Log("identity not stored: " + e.Message);
                }
            }
            AwsStandIn.Log("identity " + newId);
            var handler = IdentityChangedEvent;
            if (handler != null)
            {
                handler(this, new IdentityChangedArgs(oldId, newId));
            }
            return newId;
        }

        // Forgets the cached identity and the logins; the identity file stays, so the same identity comes back.
        public void Clear()
        {
            lock (@lock)
            {
                identityId = null;
                logins.Clear();
            }
        }

        private string IdentityFile
        {
            get { return Path.Combine(Folder, "identity.txt"); }
        }

        private string ReadIdentityFile()
        {
            var file = IdentityFile;
            string id;
            try
            {
                id = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
            }
            catch (IOException)
            {
                id = "";
            }
            return id.Length == 0 ? null : id;
        }

        public class IdentityChangedArgs : EventArgs
        {
            public IdentityChangedArgs(string oldIdentityId, string newIdentityId)
            {
                OldIdentityId = oldIdentityId;
                NewIdentityId = newIdentityId;
            }

            public string OldIdentityId { get; private set; }

            public string NewIdentityId { get; private set; }
        }
    }
}
