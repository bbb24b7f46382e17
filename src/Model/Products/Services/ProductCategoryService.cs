/*
 * Thin domain service that forwards each category operation to the IProductCategoryRepos passed to
 * its constructor. Create is the only method that adds a rule of its own. The other methods return
 * the repository's results unchanged.
 */
using System;
using System.Data;
using Selnotec.Domain.Repository.Products;
using Selnotec.Domain.Service;

namespace Selnotec.Domain.Model.Products.Services
{
    public class ProductCategoryService : IProductCategoryService
    {
        readonly IProductCategoryRepos repos;

        public ProductCategoryService(IProductCategoryRepos repos)
        {
            this.repos = repos;
        }

        public bool ExistsProduct(int categoryId)
        {
            return repos.ExistsProduct(categoryId);
        }

        /// <summary>
        /// After the repository call, an Id still at 0 is treated as refusal. The method then
        /// throws with the message that the category already has products and cannot get a new
        /// subcategory. The repository therefore has to set model.Id for Create to return normally.
        /// </summary>
        public void Create(Model.Products.ProductCategory model, string recoder)
        {
            repos.Create(model, recoder);
            if (model.Id == 0)
                throw new Exception("该类别下已经有产品，不能再新建子类！");
        }

        public void Rename(int id, string name)
        {
            repos.Rename(id,name);
        }

        public int Delete(int id)
        {
            return repos.Delete(id);
        }

        public DataTable GetAll()
        {
            return repos.GetAll();
        }

        public DataTable GetProductType()
        {
            return repos.GetProductType();
        }

        public DataTable GetCategoriesOfSelling()
        {
            return repos.GetCategoriesOfSelling();
        }
    }
}
