/*
 * Wraps an API reply with a status and a message list. The generic form adds a payload: its data
 * constructor marks Success, and its message constructors pass through to the base. Base
 * constructors that take messages default to Failure, and one of them also sets MessageId. The
 * status-taking constructor lets a caller choose Warning or another status.
 */
using SmartSchoolBus.Contract.Enums;
using System.Collections.Generic;

namespace SmartSchoolBus.Contract.DataTransferObjects
{
    public class APIResponse<T> : APIResponse
    {
        public T Data { get; set; }

        public APIResponse(T data)
        {
            Data = data;
            Status = EStatus.Success;
        }

        public APIResponse(List<string> messages) : base(messages)
        {
        }

        public APIResponse(string message) : base(message)
        {
        }

        public APIResponse()
        {
        }
    }

    public class APIResponse
    {
        public EStatus Status { get; set; }
        public List<string> Messages { get; set; }

        public int? MessageId { get; set; }

        public APIResponse(List<string> messages)
        {
            Messages = messages;
            Status = EStatus.Failure;
        }

        public APIResponse(string message, int? messageId)
        {
            Messages = new List<string> { message };
            Status = EStatus.Failure;
            MessageId = messageId;
        }

        public APIResponse(string message)
        {
            Messages = new List<string> { message };
            Status = EStatus.Failure;
        }

        /// <summary>
        /// A call with one string binds to the Failure constructor above, so this one applies only
        /// when a status is passed.
        /// </summary>
        public APIResponse(string warningMessage, EStatus status = EStatus.Warning)
        {
            Messages = new List<string> { warningMessage };
            Status = status;
        }

        /// <summary>
        /// Leaves Messages null and Status at the enum's zero value.
        /// </summary>
        public APIResponse()
        {

        }
    }
}
