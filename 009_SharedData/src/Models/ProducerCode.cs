/*
 * Holds an int egg production system id; Parse returns a new instance.
 */
namespace Shared.Data.Models
{
    public class ProducerCode
    {
        public int EggProductionSystemId;
        public static ProducerCode Parse(string producerCodeStr)
        {
            var code = new ProducerCode();
            return code;
        }
    }
}
