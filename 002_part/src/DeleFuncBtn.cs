public delegate void DeleFuncBtn();
