// Stand-in for the clan server's refusal (the server is not to be had here): a request it does not carry out,
// with the message that the server answers.
using System;

public class ClanServerRefusal : Exception
{
    public ClanServerRefusal(string message) : base(message)
    {
    }
}
