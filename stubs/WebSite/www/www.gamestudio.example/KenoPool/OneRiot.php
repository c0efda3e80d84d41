<?xml version="1.0"?>
<search-results>
<featured-result-list>
<featured-result><title>Keno Tips</title><snippet>How to hole the eight</snippet><redirect-url>http://ads.example/keno</redirect-url><source>www.keno.example</source><tracking-url>http://www.gamestudio.example/AdSupport/track</tracking-url><source-logo><url>http://ads.example/keno.gif</url></source-logo></featured-result>
</featured-result-list>
</search-results>
