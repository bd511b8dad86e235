/*
 * Serializable record of one logistics scan: bill code, contact, description, city, date, site,
 * type and a remark.
 */
using System;
using LitJson;

[Serializable]
public class LogisticsTraceDto : BaseBean
{


    public string billCode;
    public string contacts;
    public string contactsTel;
    public string desc;
    public string scanCity;
    public string scanDate;
    public string scanSite;
    public string scanType;
    public string remark1;

}
