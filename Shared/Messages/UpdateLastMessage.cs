/*
 * Event message carrying a text message and an error flag. The constructor throws
 * ArgumentException for null or empty text, so an instance built through it always has a non-empty
 * LastMessage.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Shared.Messages
{
	[DataContract]
	public class UpdateLastMessage : DtmEventMessage
	{
	    [DataMember]
	    public string LastMessage { get; private set; }

        [DataMember]
        public bool IsError { get; private set; }

	    public UpdateLastMessage(string lastMessage, bool isError)
	    {
	        if (string.IsNullOrEmpty(lastMessage))
	        {
	            throw new ArgumentException("Строка была пустой или имела неопределенное значение.");
	        }

	        LastMessage = lastMessage;
	        IsError = isError;
	    }
	}
}
