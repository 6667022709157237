/*
 * A Bolt protocol token that carries a single string, written and read as one string field.
 */
using UnityEngine;
using Bolt;
using UdpKit;

namespace balmy
{
	public class StringToken : IProtocolToken {

		/// <summary>
		/// Stays "default_text" when built with the parameterless constructor, until Read
		/// overwrites it.
		/// </summary>
		public string msg = "default_text";
				
		public StringToken(string message)
		{
			msg = message;
		}

		#region token_boilerplate
		public StringToken()
		{
		}

		public void Read(UdpPacket packet)
		{
			this.msg = packet.ReadString();
		}

		public void Write(UdpPacket packet)
		{
			packet.WriteString(this.msg);
		}

		#endregion
	}
}
