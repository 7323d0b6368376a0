public interface ITask
{
}
