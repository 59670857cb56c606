/*
 * A message inbox: the unread count alongside the messages, each with id, read flag, creation
 * time, type, title and body.
 */
using SmartSchoolBus.Contract.Enums;
using System;

namespace SmartSchoolBus.Contract.DataTransferObjects.ParentManagement
{
    public class MessageBoxDTO
    {
        public int UnreadMessageCount { get; set; }
        public MessageDTO[] Messages { get; set; }
    }

    public class MessageDTO
    {
        public int Id { get; set; }
        public bool IsRead { get; set; }
        public DateTime CreatedOn { get; set; }
        public EMessageType Type { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
    }
}
