namespace SmartSchoolBus.Contract.DataTransferObjects
{
   public class ClassDTO
    {
        public int Id { get; set; }
        //This property is used to sort classes. It is indicated by their names rather than their indexes.
        public int Order { get; set; }
        public string OrderAppendix { get; set; }
        /// <summary>
        /// A class belongs to one school, identified only by id.
        /// </summary>
        public int SchoolId { get; set; }
    }

   
}
