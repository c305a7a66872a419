// Stand-in for the game's server: a call refused with one of the game's error codes.
using System;

namespace GameServer
{
	/// <summary>Ends a command with {"result":0,"errorCode":Code}.</summary>
	public class CommandException : Exception
	{
		public CommandException(int code) : base("errorCode " + code)
		{
			Code = code;
		}

		/// <summary>The error code sent to the client.</summary>
		public int Code { get; }
	}
}
