/*
 * Pushes one text message to each stored client address over TCP and marks any client it cannot
 * reach as logged out. The constructor stores the targets and the message, and SendToClient then
 * handles each address on its own, so one failure does not stop the others.
 */
using System;
using System.Text;
using System.Data;
using cylerel.galbezo.dal;
using cylerel.dal;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using cylerel.log;

namespace cylerel.galbezo.webservice
{
    public class SendMessageToClient
    {
        private OpIPEx[] _IPs;
        string _Message;
        
        public SendMessageToClient(OpIPEx[] ips, string strMes)
        {
            _IPs = ips;
            _Message = strMes;
        }

        public void SendToClient()
        {
            if (_IPs == null || _IPs.Length == 0)
            {
                return;
            }
           
            foreach (var ip in _IPs)
            {
                try
                {
                    Ping p1 = new Ping();
                    // A ping with a 2000 ms timeout runs first, and any status other than Success
                    // is thrown so it takes the same failure path as a connection error.
                    PingReply reply = p1.Send(ip.IPAdress, 2000);
                    if (reply.Status != IPStatus.Success)
                    {
                        throw new Exception("IP地址无法连接!");
                    }
                    // The message goes to fixed port 5568 as raw bytes in Encoding.Default with no
                    // length prefix, so the only end marker is the connection closing.
                    Int32 port = 5568;
                    TcpClient client = new TcpClient();
                    client.Connect(IPAddress.Parse(ip.IPAdress), port);
                    NetworkStream stream = client.GetStream(); 

                    byte[] data = Encoding.Default.GetBytes(_Message.ToString());
                    stream.Write(data, 0, data.Length);

                    stream.Close();
                    client.Close();
                }
                catch (Exception err)
                {
                    Log.WriteError("发送消息到客户端:" + ip.IPAdress + " " + err.Message);
                    // On any failure the record is flagged as logged out and edited, then saved.
                    ip.IsLogined = false;
                    ip.Edited = true;
                    ip.Save();
                }
            }
        }
    }
}
