public delegate void DeleFuncVoid();
