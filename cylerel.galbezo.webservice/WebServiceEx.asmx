<%@ WebService Language="C#" Class="cylerel.galbezo.webservice.WebServiceEx" %>
