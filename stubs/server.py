# Stand-in for the sign-in authority (Azure AD) and the reporting API, over HTTPS on 127.0.0.1:443.
import json, secrets, ssl, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qsl

REPORTS = {'1': 'Sales', '2': 'Stock'}
tokens = set()


class Handler(BaseHTTPRequestHandler):
    def answer(self, code, **body):
        self.send_response(code)
        self.end_headers()
        self.wfile.write(json.dumps(body).encode())

    def do_POST(self):  # <authority>/oauth2/token: ADAL's client-credential request
        self.rfile.read(int(self.headers['Content-Length']))
        token = secrets.token_hex()
        tokens.add('Bearer ' + token)
        self.answer(200, token_type='Bearer', access_token=token, expires_in=3600)

    def do_GET(self):
        path, _, query = self.path.partition('?')
        query = dict(parse_qsl(query))
        id = query.get('reportId')
        if self.headers['Authorization'] not in tokens or query.get('clientKey') != 'sample-client-key':
            self.answer(401, Message='Denied')
        elif path == '/api/PublishedReport/GetAll':
            self.answer(200, value=[{'Id': i, 'Name': n} for i, n in REPORTS.items()])
        elif path == '/api/PublishedReport/GetReportIframe' and id in REPORTS:
            self.answer(200, Url='https://reports-api.example/embed/' + id)
        else:
            self.answer(404, Message='No report %s.' % id)


server = HTTPServer(('127.0.0.1', 443), Handler)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(*sys.argv[1:])
server.socket = context.wrap_socket(server.socket, server_side=True)
server.serve_forever()
