<%@ Application Language="C#" Inherits="cylerel.galbezo.webservice.Global" %>
