/*
 * Carries a named notification with an optional body and type string; the shorter constructors
 * chain into the three-argument one, passing null for anything left out. Name is fixed once built,
 * while Body and Type stay writable, and ToString prints all three, writing the word null for
 * absent values.
 */
using System;
using UnityEngine;

public class FMessage : IMessage
{
    private string m_name;
    private object m_body;
    private string m_type;
 
    /// <summary>
    /// Constructor.
    /// </summary>
    public FMessage(string name)
        : this(name, null, null)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    public FMessage(string name, object body)
        : this(name, body, null)
    {
    }
 
    /// <summary>
    /// Constructor.
    /// </summary>
    public FMessage(string name, object body, string type)
    {
        m_name = name;
        m_body = body;
        m_type = type;
    }
 
    /// <summary>
    /// Get the string representation of the <c>Message</c> instance.
    /// </summary>
    public override string ToString()
    {
        // This reads the virtual properties rather than the fields, so a subclass that overrides
        // Name, Body or Type changes this text too.
        string msg = "Notification Name: " + Name;
        msg += "\nBody:" + ((Body == null) ? "null" : Body.ToString());
        msg += "\nType:" + ((Type == null) ? "null" : Type);
 
        return msg;
    }
 
    /// <summary>
    /// Name of the <c>Notification</c> instance.
    /// (Read-only)
    /// </summary>
    public virtual string Name
    {
        get { return m_name; }
    }
 
    /// <summary>
    /// The message that is sent.
    /// </summary>
    public virtual object Body
    {
        get { return m_body; }
        set { m_body = value; }
    }
 
    /// <summary>
    /// The message type.
    /// </summary>
    public virtual string Type
    {
        get { return m_type; }
        set { m_type = value; }
    }
}
