/*
 * 旧框架的命令与消息接口（ControllerCommand、FMessage 实现）。
 */
public interface IMessage
{
    string Name { get; }
    /// <summary>
    /// Body and Type can be set after creation; Name can only be read.
    /// </summary>
    object Body { get; set; }
    string Type { get; set; }
}

public interface ICommand
{
    void Execute(IMessage message);
}
