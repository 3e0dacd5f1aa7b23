/*
 * The error, message and ntk fields that the response wrappers inherit.
 */
namespace Quadator
{
    public class ModelBase
    {
        public string error { get; set; }
        public string message { get; set; }
        public string ntk { get; set; }
    }
}
