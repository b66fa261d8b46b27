/*
 * Uses BaseGimmickController's behaviour as it is and adds nothing of its own.
 */
namespace Alriria
{
    public class TutorialGimmickController : BaseGimmickController
    {
    }
}
