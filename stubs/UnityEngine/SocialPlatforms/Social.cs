// Stand-in for the engine's social platform: a local user that is never authenticated.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }
        }

        static readonly SocialPlatforms.ILocalUser _localUser = new LocalUser();

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return _localUser; }
        }
    }
}
