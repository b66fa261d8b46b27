/*
 * Takes a target name from textValue. IsAllTarget is true when that name is null or empty.
 */
namespace Alriria
{
    public class UpdateSearchPoint : BaseCommand
    {
        public string TargetName { get; private set; }
        public bool IsAllTarget { get { return string.IsNullOrEmpty(TargetName); } }

        enum VALUE_IDX
        {
            TARGET_IDX,
        }

        public override void Convert(BaseCommand command)
        {
            TargetName = command.textValue;
        }
    }
}
