/*
 * Holds a product status as an id and a name, set either through the two-argument constructor or
 * through the properties.
 */
namespace Selnotec.Domain.Model.Products
{
    public class ProductStatus
    {
        private int id;
        private string name;
        public ProductStatus() { }
        public ProductStatus(int id, string name)
        {
            this.id = id;
            this.name = name;
        }
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
