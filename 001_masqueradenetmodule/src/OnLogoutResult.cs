public delegate void OnLogoutResult();
