/*
 * One logged service call: when it happened, its status and environment, the service and project
 * names, and the request and response stored as JSON text.
 */
using SmartSchoolBus.Contract.Enums;
using System;

namespace SmartSchoolBus.Contract.DataTransferObjects.Logger
{
    public class Log
    {
        public int Id { get; set; }
        public DateTime CreatedOn { get; set; }
        public EStatus Status { get; set; }
        public EEnvironment Environment { get; set; }
        public string ServiceName { get; set; }
        public string ProjectName { get; set; }
        public string RequestAsJSON { get; set; }
        public string ResponseAsJSON { get; set; }
    }
}
