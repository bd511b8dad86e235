/*
 * Execute is virtual and empty, so a command does nothing unless a subclass overrides it.
 */
using UnityEngine;
 
public class ControllerCommand : ICommand {
 
    public ControllerCommand() {
    }
 
    public virtual void Execute(IMessage message) {
    }
}
