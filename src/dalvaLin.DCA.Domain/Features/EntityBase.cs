/*
 * Base type giving entities an integer Id that starts at zero.
 */
namespace dalvaLin.DCA.Domain.Features
{
    public class EntityBase
    {
        public int Id { get; set; } 

        public EntityBase()
        {
            this.Id = 0;
        }
    }
}
