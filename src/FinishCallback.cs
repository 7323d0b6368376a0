public delegate void FinishCallback();
