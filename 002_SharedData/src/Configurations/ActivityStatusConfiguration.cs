/*
 * Maps ActivityStatus with only the shared key, audit and soft-delete rules.
 */
using Shared.Data.Entities;

namespace Shared.Data.Configurations
{
    class ActivityStatusConfiguration : BaseEntityConfiguration<ActivityStatus>
    {
        public ActivityStatusConfiguration()
        {
        }
    }
}
