/*
 * Base class of the server beans. It defines no members; SOLRIVANJsonUtils falls back to a plain
 * instance when a reply has no data.
 */
public class BaseBean
{
}
