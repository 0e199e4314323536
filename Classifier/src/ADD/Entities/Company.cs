/*
 * Company id and display name, read from the companies table.
 */
namespace XMLOnline.ADD.Entities
{
    public class Company
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
