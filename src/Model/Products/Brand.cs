/*
 * Serializable brand entity pairing an integer Id with a Name. The parameterless constructor
 * leaves Id at 0 and Name null. The two-argument constructor sets both, with no checks on either
 * value.
 */
using System;

namespace Selnotec.Domain.Model.Products {
    /// <summary>
    /// 品牌Model
    /// </summary>
    [Serializable]
    public class Brand {
        private int id;
        
        public Brand() { }

        /// <summary>
        /// 品牌实体
        /// </summary>
        /// <param name="id">品牌ID</param>
        /// <param name="name">品牌名称</param>
        public Brand(int id, string name) {
            this.id = id;
            this.name = name;
        }

        public int Id {
            get { return id; }
            set { id = value; }
        }

        private string name;

        public string Name {
            get { return name; }
            set { name = value; }
        }
    }
}
