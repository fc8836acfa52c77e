public delegate void DefaultDelegate();
