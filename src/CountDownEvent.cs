/// <summary>Called by CountDownNumber with the current count.</summary>
public delegate void CountDownEvent(int count);
