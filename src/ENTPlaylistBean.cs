/*
 * Holds one playlist from the album playlist response, with its albums.
 */
using System.Collections.Generic;

public class ENTPlaylistBean
{
	public int id;
	public string ipLogo;
	public string name;
	public string ipDefContent;
	public string defAlbumPic;
	public List<ENTVideoAlbumDtoBean> albums;
}
