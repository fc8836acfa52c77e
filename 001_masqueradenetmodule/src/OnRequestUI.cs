public delegate void OnRequestUI();
